/*
 * Every 0.5 s spawns a cube and a circle on opposite sides, swapping which side each one uses
 * every round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloneWars : MonoBehaviour
{
    public GameObject cube;
    public GameObject circle;
    public GameObject[] spawn;

    private bool changeSides;

    private float timeBetweenSpawns = 0.5f;

    private void Start()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        if (changeSides == true)
        {
            // Integer Random.Range excludes its maximum, so sides are spawn points 0–1 and 2–3,
            // and spawn needs at least four entries.
            Instantiate(circle, spawn[Random.Range(0, 2)].transform.position, Quaternion.identity);
            Instantiate(cube, spawn[Random.Range(2, 4)].transform.position, Quaternion.identity);

            changeSides = false;
        }
        else
        {
            changeSides = true;

            Instantiate(cube, spawn[Random.Range(0, 2)].transform.position, Quaternion.identity);
            Instantiate(circle, spawn[Random.Range(2, 4)].transform.position, Quaternion.identity);
        }

        yield return new WaitForSeconds(timeBetweenSpawns);

        // Each run starts a new coroutine instead of looping, which keeps spawning for as long as
        // the object exists.
        StartCoroutine(Spawn());
    }

}
