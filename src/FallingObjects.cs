/*
 * Moves the object down at fallSpeed units per second, using deltaTime so the speed is the same at
 * any frame rate, and stops it when timeScale is 0.
 */
using UnityEngine;

public class FallingObjects : MonoBehaviour
{
    public float fallSpeed = 5f;

    private void Update()
    {
        transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
    }
}
