/*
 * Destroys any object that enters this 2D trigger, whatever its tag.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
