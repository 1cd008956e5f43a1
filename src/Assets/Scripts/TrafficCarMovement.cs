/*
 * Pushes the car along its forward axis every physics step and pins its x to its lane. currentLane
 * counts from 1, so lane 1 reads laneXpos[0].
 */
using UnityEngine;

public class TrafficCarMovement : MonoBehaviour
{
    public float forwardForce = 10f;
    public int currentLane = 1;

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rb.AddForce(transform.forward * forwardForce);

        // Hold the car on its lane
        Vector3 position = rb.position;
        position.x = TrafficSpawner.laneXpos[currentLane - 1];
        rb.position = position;
    }
}
