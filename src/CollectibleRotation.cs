/*
 * Spins the object every frame: 30 degrees per second about its own up axis plus 50 about the
 * world up axis.
 */
using UnityEngine;

public class CollectibleRotation : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(0f, 30f, 0f) * Time.deltaTime, Space.Self);
        transform.Rotate(new Vector3(0f, 50f, 0f) * Time.deltaTime, Space.World);
    }
}
