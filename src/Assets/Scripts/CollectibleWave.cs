using UnityEngine;

public class Wave : MonoBehaviour
{
    [SerializeField] private float amplitude = 0.5f; // The height of the wave
    [SerializeField] private float speed = 2f;       // The frequency of the wave

    private Vector3 initialPosition;

    void Start()
    {
        // Store the initial position of the object
        initialPosition = transform.position;
    }
    
    void Update()
    {
        // Calculate the new Y position using a sine wave
        float newY = Mathf.Sin(Time.time * speed) * amplitude;

        // Update the object's position
        transform.position = initialPosition + new Vector3(0, newY, 0);
    }
}
