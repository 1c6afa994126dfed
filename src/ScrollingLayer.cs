using UnityEngine;

/// <summary>
/// Scrolls the road down at the current speed, jumping back by one tile so it loops.
/// </summary>
public class ScrollingLayer : MonoBehaviour
{
    public float startingSpeed;

    // Height of one road tile in world units; one screen by default.
    public float tileSize = 10f;

    float speed;
    float startY;

    private void Start()
    {
        speed = startingSpeed;
        startY = transform.position.y;
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    private void Update()
    {
        // Scaled time, so the road stops with the rest of the game when timeScale is 0.
        transform.Translate(Vector3.down * speed * Time.deltaTime);

        if (transform.position.y <= startY - tileSize)
        {
            transform.Translate(Vector3.up * tileSize);
        }
    }
}
