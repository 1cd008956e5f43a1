/*
 * On start, places one randomly chosen prefab at each of two sidewalk points, right first, then
 * left.
 */
using UnityEngine;

public class SidewalkObstacleSpawner : MonoBehaviour
{
    [SerializeField]
    Transform posRight, posLeft;
    [SerializeField]
    GameObject[] ObstaclePrefabs;

    void Start()
    {

        SpawnObstacle(posRight);
        SpawnObstacle(posLeft);
    }

    void SpawnObstacle(Transform spawnPosition)
    {
        // Check if the array and spawn position are set up correctly
        if (ObstaclePrefabs.Length == 0 || spawnPosition == null)
        {
            Debug.LogWarning("No obstacles");
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked.
        GameObject prefab = ObstaclePrefabs[Random.Range(0, ObstaclePrefabs.Length)];
        Instantiate(prefab, spawnPosition.position, spawnPosition.rotation);
    }
}
