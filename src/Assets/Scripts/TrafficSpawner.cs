/*
 * Fills a road section with traffic the first time the player enters its trigger. Each child of
 * LaneMarkers1 to LaneMarkers4 under the parent becomes a SpawnPos: lanes 1 and 2 go to the right
 * list and lanes 3 and 4 to the left list. Every spawn attempt removes the position it picked,
 * whether it spawned or was blocked. The entry spawns an optional collectible, then obstacles,
 * then cars, and starts OppositePassive on a 10-second repeat, which Update cancels once the
 * player is more than 200 units past on z. The static counts and lane settings are shared by every
 * spawner, including TrafficSpawnerRP.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so the position lists show in the Inspector. The lane field holds the marker group
/// number 1 to 4 from GetSpawnPositions and is copied to a spawned car's currentLane.
/// </summary>
[System.Serializable]
public class SpawnPos
{
    public Transform transform;
    public int lane;

    public SpawnPos(Transform transform, int lane)
    {
        this.transform = transform;
        this.lane = lane;
    }

}


public class TrafficSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject[] carPrefabs;
    [SerializeField]
    private GameObject[] obstaclePrefabs;
    [SerializeField]
    private GameObject[] collectiblePrefabs;
    [SerializeField] private List<SpawnPos> spawnPositionsRight = new List<SpawnPos>(); // Serialized for debugging
    [SerializeField] private List<SpawnPos> spawnPositionsLeft = new List<SpawnPos>(); // Serialized for debugging
    /// <summary>
    /// Each check casts this far, once backward and once forward, along the marker's forward axis.
    /// </summary>
    [SerializeField] private float spawnDistancing = 20f; // Distance for raycast checks
    /// <summary>
    /// Start fills this with the x of the four LaneMarkers groups, with index 0 for LaneMarkers1.
    /// Because it is static, the last spawner to start sets it for all spawners.
    /// </summary>
    public static float[] laneXpos;

    /// <summary>
    /// Static tuning that every spawner reads. With 2 cars, OppositePassive here and Passive in
    /// TrafficSpawnerRP each try 2 / 2 = 1 car per lane group.
    /// </summary>
    public static int numberOfCarsToSpawn = 2, numberOfObstaclesToSpawn = 1;
    public static float chanceOfCollectible = 0.4f;
    /// <summary>
    /// Running totals across all spawners, used only to number the names of spawned objects.
    /// </summary>
    public static int carsSpawned = 0, obstaclesSpawned = 0, collectiblesSpawned = 0;



    /// <summary>
    /// Set on the first player entry so the section is filled only once; nothing here clears it.
    /// </summary>
    private bool disableTrigger = false;
    /// <summary>
    /// Set on entry and cleared by Update. While it is non-null, OppositePassive keeps repeating.
    /// </summary>
    Transform player; 
    // Start is called before the first frame update
    void Start()
    {
        laneXpos = new float[4];
        // find the x position of the lane markers
        for (int i = 1; i < 5; i++)
        {
            // Needs the parent to have children named LaneMarkers1 to LaneMarkers4. If one is
            // missing, Find returns null and reading .position throws.
            laneXpos[i-1] = transform.parent.Find("LaneMarkers" + i).position.x;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Check if the collider belongs to the player
        if (other.gameObject.CompareTag("Player"))
        {
            if (disableTrigger)
            {
                return;
            }
            disableTrigger = true;
            // Kept so Update can stop the repeating spawn once the player is far ahead.
            player = other.gameObject.transform;
            Transform laneMarkers1 = transform.parent.Find("LaneMarkers1");
            // Positions are added to whatever the lists already hold, not replacing them.
            // Obstruction is checked later, at spawn time, and not while gathering as in
            // TrafficSpawnerRP.
            GetSpawnPositions(laneMarkers1, spawnPositionsRight, 1);

            Transform laneMarkers2 = transform.parent.Find("LaneMarkers2");
            GetSpawnPositions(laneMarkers2, spawnPositionsRight, 2);

            Transform laneMarkers3 = transform.parent.Find("LaneMarkers3");
            GetSpawnPositions(laneMarkers3, spawnPositionsLeft, 3);

            Transform laneMarkers4 = transform.parent.Find("LaneMarkers4");
            GetSpawnPositions(laneMarkers4, spawnPositionsLeft, 4);

            // A roll below chanceOfCollectible spawns one collectible, so 0.4 gives about a 40%
            // chance. The integer Range(0, 2) returns 0 or 1. A 1 tries the right list; otherwise
            // the left list is tried, with the right list as the fallback when the left is empty.
            if (UnityEngine.Random.Range(0f,1f) < chanceOfCollectible)
            {
                if (UnityEngine.Random.Range(0, 2) == 1 && spawnPositionsRight.Count > 0)
                {
                    SpawnCollectible(spawnPositionsRight);
                }
                else if (spawnPositionsLeft.Count > 0)
                {
                    SpawnCollectible(spawnPositionsLeft);
                }
                else if (spawnPositionsRight.Count > 0)
                {
                    SpawnCollectible(spawnPositionsRight);
                }
            }

            // Each obstacle picks a side the same way and is given that side's direction flag. The
            // loop stops early only when both lists are empty. A blocked pick discards that
            // position and spawns nothing, so fewer than numberOfObstaclesToSpawn may appear.
            for (int i = 0; i < numberOfObstaclesToSpawn; i++)
            {
                if (UnityEngine.Random.Range(0, 2) == 1 && spawnPositionsRight.Count > 0)
                {
                    SpawnObstacle(spawnPositionsRight, LevelController.rightLaneDirection);
                }
                else if (spawnPositionsLeft.Count > 0)
                {
                    SpawnObstacle(spawnPositionsLeft, LevelController.leftLaneDirection);
                }
                else if (spawnPositionsRight.Count > 0)
                {
                    SpawnObstacle(spawnPositionsRight, LevelController.rightLaneDirection);
                }
                else
                {
                    break;
                }
            }

            // Cars alternate sides: an even i tries the right list and an odd i the left, each
            // falling back to the other. With 2 cars, i = 0 goes right and i = 1 goes left.
            for (int i = 0; i < numberOfCarsToSpawn; i++)
            {
                if (i % 2 == 0 && spawnPositionsRight.Count > 0)
                {
                    SpawnCar(spawnPositionsRight, LevelController.rightLaneDirection);
                }
                else if (spawnPositionsLeft.Count > 0)
                {
                    SpawnCar(spawnPositionsLeft, LevelController.leftLaneDirection);
                }
                else if (spawnPositionsRight.Count > 0)
                {
                    SpawnCar(spawnPositionsRight, LevelController.rightLaneDirection);
                }
                else
                {
                    break;
                }
            }

            // The first call comes 10 seconds after entry and then every 10 seconds, until Update
            // cancels it.
            InvokeRepeating("OppositePassive", 10f, 10f);
        }
    }

    void Update()
    {
        if (player != null)
        {
            // Clearing player after the cancel makes this check run only once.
            if (player.position.z > transform.position.z + 200f)
            {
                player = null;
                CancelInvoke("OppositePassive");
            }
        }
    }

    /// <summary>
    /// Adds one SpawnPos for each direct child of laneMarkers, tagged with lane. It does not clear
    /// the list, skip duplicates or test for obstruction.
    /// </summary>
    void GetSpawnPositions(Transform laneMarkers, List<SpawnPos> spawnPositions, int lane)
    {


        // Assuming laneMarkers is your parent GameObject with child objects as markers
        for (int i = 0; i < laneMarkers.childCount; i++)
        {
            
            Transform marker = laneMarkers.GetChild(i);
            spawnPositions.Add(new SpawnPos(marker, lane));
        }

    }

    /// <summary>
    /// Casts a ray backward and, if that found no blocker, a ray forward, each spawnDistancing
    /// long. Only the first collider each ray hits is looked at, and only a Traffic or Player tag
    /// counts as blocked.
    /// </summary>
    bool SpawnPositionObstructed(Transform spawnPosition)
    {
        bool obstructed = false;
        RaycastHit hit;

        if (Physics.Raycast(spawnPosition.position, -spawnPosition.forward, out hit, spawnDistancing))
        {
            if (hit.collider.CompareTag("Traffic") || hit.collider.CompareTag("Player"))
            {
                obstructed = true;
            }
        }

        if (!obstructed)
        {
            if (Physics.Raycast(spawnPosition.position, spawnPosition.forward, out hit, spawnDistancing))
            {
                if (hit.collider.CompareTag("Traffic") || hit.collider.CompareTag("Player"))
                {
                    obstructed = true;
                }
            }

        }
        return obstructed;
    }

    void SpawnCar(List<SpawnPos> spawnPositions, bool direction)
    {
        if (spawnPositions.Count <= 0)
        {
            return;
        }

        // The integer Range excludes its upper bound, so the index is valid for any non-empty
        // list.
        int index = Random.Range(0, spawnPositions.Count);

        // A blocked position is dropped for this fill rather than retried, and no car spawns on
        // this call.
        if (SpawnPositionObstructed(spawnPositions[index].transform))
        {

            spawnPositions.RemoveAt(index);
            return;
        }


        GameObject carPrefab = carPrefabs[Random.Range(0, carPrefabs.Length)];
        GameObject car = Instantiate(carPrefab, spawnPositions[index].transform.position, Quaternion.identity);
        carsSpawned++;
        car.name += " (" + carsSpawned + ")";
        // A false direction flag turns the car 180 degrees about y to face the other way.
        if (!direction)
        {
            car.transform.Rotate(0f, 180f, 0f);
        }
        // Adds a random offset between -0.2 and 0.5 to the prefab's forwardForce so cars differ.
        // The prefab must carry TrafficCarMovement.
        car.GetComponent<TrafficCarMovement>().forwardForce += Random.Range(-0.2f,0.5f);
        car.GetComponent<TrafficCarMovement>().currentLane = spawnPositions[index].lane;
        // Removing the used position keeps a later spawn from reusing the same marker.
        spawnPositions.RemoveAt(index);
    }

    void SpawnObstacle(List<SpawnPos> spawnPositions, bool direction)
    {
        if (spawnPositions.Count <= 0)
        {
            return;
        }

        int index = Random.Range(0, spawnPositions.Count);

        if (SpawnPositionObstructed(spawnPositions[index].transform))
        {
            spawnPositions.RemoveAt(index);
            return;
        }


        // Uses the same pick, check and remove steps as SpawnCar, but sets up no movement
        // component.
        GameObject prefab = obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)];
        GameObject obstacle = Instantiate(prefab, spawnPositions[index].transform.position, Quaternion.identity);
        obstaclesSpawned++;
        obstacle.name += " (" + obstaclesSpawned + ")";
        if (!direction)
        {
            obstacle.transform.Rotate(0f, 180f, 0f);
        }
        spawnPositions.RemoveAt(index);
    }

    /// <summary>
    /// Unlike cars and obstacles, collectibles skip the obstruction check and are never rotated.
    /// </summary>
    void SpawnCollectible(List<SpawnPos> spawnPositions)
    {
        if (spawnPositions.Count <= 0)
        {
            return;
        }

        int index = Random.Range(0, spawnPositions.Count);

        GameObject prefab = collectiblePrefabs[Random.Range(0, collectiblePrefabs.Length)];
        GameObject collectible = Instantiate(prefab, spawnPositions[index].transform.position, Quaternion.identity);
        collectiblesSpawned++;
        collectible.name += " (" + collectiblesSpawned + ")";
        spawnPositions.RemoveAt(index);
    }

    /// <summary>
    /// Refills only the groups whose direction flag is false; TrafficSpawnerRP.Passive handles the
    /// groups set to true. Each such list is cleared, rebuilt from all of its markers, and given up
    /// to numberOfCarsToSpawn / 2 car attempts. With 2 that is one attempt, and a blocked pick
    /// spawns nothing.
    /// </summary>
    void OppositePassive()
    {
        if (!LevelController.rightLaneDirection)
        {
            spawnPositionsRight.Clear();

            Transform laneMarkers1 = transform.parent.Find("LaneMarkers1");
            GetSpawnPositions(laneMarkers1, spawnPositionsRight, 1);

            Transform laneMarkers2 = transform.parent.Find("LaneMarkers2");
            GetSpawnPositions(laneMarkers2, spawnPositionsRight, 2);

            for (int i = 0; i < numberOfCarsToSpawn / 2; i++)
            {
                if (spawnPositionsRight.Count <= 0)
                {
                    break;
                }
                SpawnCar(spawnPositionsRight, LevelController.rightLaneDirection);
            }
        }
        if (!LevelController.leftLaneDirection)
        {
            spawnPositionsLeft.Clear();

            Transform laneMarkers3 = transform.parent.Find("LaneMarkers3");
            GetSpawnPositions(laneMarkers3, spawnPositionsLeft, 3);

            Transform laneMarkers4 = transform.parent.Find("LaneMarkers4");
            GetSpawnPositions(laneMarkers4, spawnPositionsLeft, 4);
            
            for (int i = 0; i < numberOfCarsToSpawn / 2; i++)
            {
                if (spawnPositionsLeft.Count <= 0)
                {
                    return;
                }
                SpawnCar(spawnPositionsLeft, LevelController.leftLaneDirection);
            }
        }
    }
}
