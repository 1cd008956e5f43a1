/*
 * Destroys any Traffic-tagged object that collides with this object.
 */
using UnityEngine;

public class TrafficAnihilator : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Traffic"))
        {
            Destroy(collision.gameObject);
        }
    }
}
