using UnityEngine;

public class CameraMover : MonoBehaviour
{

    [SerializeField] private Transform[] cameraPositions;
    public float cameraSpeed = 5f;
    public float cameraRotationSpeed = 5f;
    public int currentPosition = 0;
    public bool inPosition = true;

    void Update()
    {
        // Ensure the current position index is valid
        if (currentPosition >= 0 && currentPosition < cameraPositions.Length)
        {
            // Calculate the distance to the target position
            float distanceToTarget = Vector3.Distance(transform.position, cameraPositions[currentPosition].position);

            // Check if the camera is far from the target position
            if (distanceToTarget > 0.01f)
            {
                // Lerp to position while not in position
                inPosition = false;
                transform.position = Vector3.Lerp(transform.position, cameraPositions[currentPosition].position, Time.deltaTime * cameraSpeed);
                transform.rotation = Quaternion.Lerp(transform.rotation, cameraPositions[currentPosition].rotation, Time.deltaTime * cameraRotationSpeed);
            }

            // Check if the camera is close enough to the target position
            if (distanceToTarget < 2f)
            {
                inPosition = true;
            }

        }
        else
        {
            Debug.LogWarning("Current position index is out of bounds.");
        }
    }

    public void ImmediateMove()
    {
        transform.position = cameraPositions[currentPosition].position;
        transform.rotation = cameraPositions[currentPosition].rotation;
    }
}
