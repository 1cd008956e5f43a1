/*
 * Keeps the player's score each frame: distance driven forward along z, scaled by a multiplier,
 * plus destructionScore added from elsewhere. The multiplier is a base value, reset to 1 whenever
 * speed drops below streakSpeed and raised by collectibles. It is doubled while the nearest lane's
 * direction flag marks it oncoming. Start needs an object tagged Info with an InfoBoard, whose two
 * lines are set or cleared to null every frame.
 */
using UnityEngine;

public class Scorer : MonoBehaviour
{
    [SerializeField] private float streakSpeed = 80f;
    [SerializeField] private float wrongWayMultiplier = 2f;
    [SerializeField] private float collectibleMultiplierIncrease = 0.5f;

    public float BaseScoreMultiplier = 1f;
    public float scoreMultiplier = 1f;
    public int destructionScore;
    public bool isStreakSpeed;

    private float distanceScore;
    private float lastZ;
    private bool wrongWay;
    private PlayerMovement pm;
    private InfoBoard info;

    void Start()
    {
        pm = GetComponent<PlayerMovement>();
        info = GameObject.FindGameObjectWithTag("Info").GetComponent<InfoBoard>();
        lastZ = transform.position.z;
    }

    void Update()
    {
        // The multiplier steps count only during a speed streak
        isStreakSpeed = pm.speed >= streakSpeed;
        if (!isStreakSpeed)
        {
            BaseScoreMultiplier = 1f;
        }
        wrongWay = InOncomingLane();
        UpdateScoreMultiplier();

        // Only forward z motion scores. Moving from 100 to 102 at multiplier 1.5 adds 3, backing
        // up adds nothing, and lastZ follows every move.
        float driven = transform.position.z - lastZ;
        if (driven > 0)
        {
            distanceScore += driven * scoreMultiplier;
        }
        lastZ = transform.position.z;

        info.speedInfo = isStreakSpeed ? "Speed streak  x" + scoreMultiplier.ToString("0.##") : null;
        info.wrongWayInfo = wrongWay ? "Wrong way  x" + wrongWayMultiplier.ToString("0.##") : null;
    }

    bool InOncomingLane()
    {
        // Lanes 1 and 2 follow the right lane direction, 3 and 4 the left
        int lane = 0;
        // Starts from lane 0 and keeps the nearest lane by x. On a tie the lower index stays,
        // since the test is strict.
        for (int i = 1; i < TrafficSpawner.laneXpos.Length; i++)
        {
            if (Mathf.Abs(transform.position.x - TrafficSpawner.laneXpos[i]) < Mathf.Abs(transform.position.x - TrafficSpawner.laneXpos[lane]))
            {
                lane = i;
            }
        }
        return lane < 2 ? !LevelController.rightLaneDirection : !LevelController.leftLaneDirection;
    }

    public void UpdateScoreMultiplier()
    {
        scoreMultiplier = BaseScoreMultiplier * (wrongWay ? wrongWayMultiplier : 1f);
    }

    public int GetScore()
    {
        // Distance is truncated toward zero before destruction points are added, so 12.9 and 500
        // give 512.
        return (int)distanceScore + destructionScore;
    }

    public void CollectibleIncreaseMultiplier()
    {
        BaseScoreMultiplier += collectibleMultiplierIncrease;
        UpdateScoreMultiplier();
    }
}
