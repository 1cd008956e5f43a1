/*
 * Eases the local rotation toward the start rotation, rolled about z against the raw horizontal
 * input. Input 1 aims at -3 degrees, moving a deltaTime×tiltSpeed fraction of the way each frame.
 */
using UnityEngine;

public class Tilter : MonoBehaviour
{
    [SerializeField] private float tiltAngle = 3f;
    [SerializeField] private float tiltSpeed = 5f;

    private Quaternion initialRotation;

    void Start()
    {
        initialRotation = transform.localRotation;
    }

    void Update()
    {
        // Tilt sideways with the steering, back to level without it
        float horizontal = Input.GetAxisRaw("Horizontal");
        Quaternion targetRotation = initialRotation * Quaternion.Euler(0f, 0f, -horizontal * tiltAngle);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, Time.deltaTime * tiltSpeed);
    }
}
