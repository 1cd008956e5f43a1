using UnityEngine;

public class RoadColliderMover : MonoBehaviour
{
    private Transform[] colliders;
    private const float levelLength = 198.5f;          // Define the level length (distance to move)
    private bool disableTrigger = false;
    
    // Start is called before the first frame update
    void Start()
    {
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("LevelCollider");
        colliders = new Transform[objectsWithTag.Length];
        for (int i=0; i<objectsWithTag.Length; i++)
        {
            colliders[i] = objectsWithTag[i].transform;
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Check if the collider belongs to the player
        if (other.CompareTag("Player"))
        {
            if (disableTrigger)
            {
                return;
            }
            disableTrigger = true;
            Debug.Log("Collider Move");
            MoveColliders();
        }
    }

// Function to move all colliders by the level length
    void MoveColliders()
    {
        foreach (Transform col in colliders)
        {
            Vector3 newPosition = col.position;
            newPosition.z += levelLength;
            col.position = newPosition;
        }
    }
}
