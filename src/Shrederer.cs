/*
 * Destroys any object tagged Ball that collides with this one and ignores every other collision.
 */
using UnityEngine;

public class Shrederer : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag != "Ball") return;

        Destroy(collision.gameObject);
    }

}
