using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera mainCamera;

    void Start()
    {
        // Get the main camera at the start
        mainCamera = Camera.main;
    }

    void Update()
    {
        // Ensure the camera is valid
        if (mainCamera != null)
        {
            transform.LookAt(mainCamera.transform);
        }
        else
        {
            Debug.LogError("Camera not found");
        }
    }
}
