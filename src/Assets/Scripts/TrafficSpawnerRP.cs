/*
 * Spawns cars from time to time in the lane groups whose direction flag is true. Player entries
 * toggle it: the first entry starts Passive at once and every 10 seconds after, and the next entry
 * cancels it and rearms. Each Passive rebuilds the right list (lanes 1 and 2) or left list (lanes
 * 3 and 4) from unblocked markers, then spawns up to numberOfCarsToSpawn / 2 cars per group. Car
 * names use TrafficSpawner's shared counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficSpawnerRP : MonoBehaviour
{
    [SerializeField]
    private GameObject[] carPrefabs;
    [SerializeField] private List<SpawnPos> spawnPositionsRight = new List<SpawnPos>(); // Serialized for debugging
    [SerializeField] private List<SpawnPos> spawnPositionsLeft = new List<SpawnPos>(); // Serialized for debugging
    [SerializeField] private float spawnDistancing = 20f; // Distance for raycast checks
    private bool disableTrigger = false;

    void OnTriggerEnter(Collider other)
    {
        // Check if the collider belongs to the player
        if (other.gameObject.CompareTag("Player"))
        {
            // Every second player entry lands here, stopping the repeat and rearming, so the next
            // entry starts it again.
            if (disableTrigger)
            {
                disableTrigger = false;
                CancelInvoke("Passive");
                return;
            }

            disableTrigger = true;
            InvokeRepeating("Passive", 0f, 10f);
        }
    }

    void Passive()
    {
        // Refills only the groups whose direction flag is true, the opposite of
        // TrafficSpawner.OppositePassive.
        if (LevelController.rightLaneDirection)
        {
            spawnPositionsRight.Clear();

            Transform laneMarkers1 = transform.parent.Find("LaneMarkers1");
            GetSpawnPositions(laneMarkers1, spawnPositionsRight, 1);

            Transform laneMarkers2 = transform.parent.Find("LaneMarkers2");
            GetSpawnPositions(laneMarkers2, spawnPositionsRight, 2);

            for (int i = 0; i < TrafficSpawner.numberOfCarsToSpawn / 2; i++)
            {
                if (spawnPositionsRight.Count <= 0)
                {
                    break;
                }
                SpawnCar(spawnPositionsRight, LevelController.rightLaneDirection);
            }
        }
        if (LevelController.leftLaneDirection)
        {
            spawnPositionsLeft.Clear();

            Transform laneMarkers3 = transform.parent.Find("LaneMarkers3");
            GetSpawnPositions(laneMarkers3, spawnPositionsLeft, 3);

            Transform laneMarkers4 = transform.parent.Find("LaneMarkers4");
            GetSpawnPositions(laneMarkers4, spawnPositionsLeft, 4);
            
            for (int i = 0; i <  TrafficSpawner.numberOfCarsToSpawn / 2; i++)
            {
                if (spawnPositionsLeft.Count <= 0)
                {
                    return;
                }
                SpawnCar(spawnPositionsLeft, LevelController.leftLaneDirection);
            }
        }
    }

    /// <summary>
    /// Filters while gathering: a marker is kept only if neither the backward nor the forward ray
    /// first hits a Traffic or Player collider within spawnDistancing. SpawnCar therefore makes no
    /// check of its own.
    /// </summary>
    void GetSpawnPositions(Transform laneMarkers, List<SpawnPos> spawnPositions, int lane)
    {
        for (int i = 0; i < laneMarkers.childCount; i++)
        {
            bool obstructed = false;
            Transform marker = laneMarkers.GetChild(i);
            RaycastHit hit;

            if (Physics.Raycast(marker.position, -marker.forward, out hit, spawnDistancing))
            {
                if (hit.collider.CompareTag("Traffic") || hit.collider.CompareTag("Player"))
                {
                    obstructed = true;
                }
            }

            if (!obstructed)
            {
                if (Physics.Raycast(marker.position, marker.forward, out hit, spawnDistancing))
                {
                    if (hit.collider.CompareTag("Traffic") || hit.collider.CompareTag("Player"))
                    {
                        obstructed = true;
                    }
                }

            }

            if (!obstructed)
            {
                spawnPositions.Add(new SpawnPos(marker, lane));
            }
        }
    }

    void SpawnCar(List<SpawnPos> spawnPositions, bool direction)
    {
        if (spawnPositions.Count <= 0)
        {
            return;
        }

        // Each spawned car removes its marker from the list, so the repeated calls in one Passive
        // never reuse a marker.
        int index = Random.Range(0, spawnPositions.Count);
        GameObject carPrefab = carPrefabs[Random.Range(0, carPrefabs.Length)];
        GameObject car = Instantiate(carPrefab, spawnPositions[index].transform.position, Quaternion.identity);
        if (!direction)
        {
            car.transform.Rotate(0f, 180f, 0f);
        }

        // Uses TrafficSpawner's static counter, so names are numbered across both spawner types.
        TrafficSpawner.carsSpawned++;
        car.name += " (" + TrafficSpawner.carsSpawned + ")";

        car.GetComponent<TrafficCarMovement>().forwardForce += Random.Range(-0.2f, 0.5f);
        car.GetComponent<TrafficCarMovement>().currentLane = spawnPositions[index].lane;
        spawnPositions.RemoveAt(index);
    }
}
