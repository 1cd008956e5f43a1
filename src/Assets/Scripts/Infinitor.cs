/*
 * On the player's first entry, advances the shared level counter and spawns the next road segment
 * at roadPosition, named after the new level.
 */
using UnityEngine;
using UnityEngine.Diagnostics;

public class Infinitor : MonoBehaviour
{
    [SerializeField] private Transform roadPosition;
    [SerializeField] private GameObject road;
    /// <summary>
    /// Makes each Infinitor act once, so re-entering its trigger does not spawn a duplicate
    /// segment.
    /// </summary>
    private bool disableTrigger = false;
    static private int moreTrafficEvery = 4;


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
            LevelController.level ++;
            GameObject levelSegment = Instantiate(road, roadPosition.position, Quaternion.identity);
            levelSegment.name = "Level" + LevelController.level;
            // Every fourth level (4, 8, 12...) adds two more cars to the shared spawn count.
            if (LevelController.level % moreTrafficEvery == 0)
            {
                TrafficSpawner.numberOfCarsToSpawn += 2;
            }
        }
    }
}
