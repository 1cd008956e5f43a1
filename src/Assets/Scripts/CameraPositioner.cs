using UnityEngine;

public class CameraPositioner : MonoBehaviour
{
    [SerializeField]
    Transform Position;

    // Update is called once per frame
    void Update()
    {
        // Follows the target's pose every frame; Position must be assigned.
        transform.position = Position.position;
        transform.rotation = Position.rotation;
    }
}
