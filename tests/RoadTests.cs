/*
 * Plays the road scene and checks driving, engine sound, segment building, traffic lanes,
 * collisions, holes, night lighting and the camera. Most tests set the player's speed and place
 * with Drive or put prefab copies on the road with Place. They then run frames and read the Speed,
 * Gear, Durability and Message1 texts or private fields. The numbers expected follow from the seed
 * and the statics that Begin fixes.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RoadTests : GameTest
{
    [Fact]
    public void DrivingShiftsUpBrakesReversesAndSteersWithinHandling()
    {
        Begin(1);
        PlayerMovement pm = Player.GetComponent<PlayerMovement>();
        Run("drive 0 1 1");
        float early = pm.speed;
        // After one second and then four more at full throttle the speed must have risen by more
        // than 30, the shown speed must pass 60 and the gear must read 4, with the shift sound
        // playing.
        Run("drive 0 1 4");
        Assert.True(pm.speed > early + 30);
        Assert.True(int.Parse(Text("Speed")) > 60);
        Assert.Equal("4", Text("Gear"));
        Assert.True(Field<AudioSource>(pm, "gearshiftSound").isPlaying);
        Run("drive 1 0 1");
        // Steering right must give a sideways speed of at least 1 but never more than handling.
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.x, 1f, pm.handling);
        Run("drive 0 -1 0.2");
        Assert.True(pm.braking);
        Assert.True(Field<AudioSource>(pm, "brakingSound").isPlaying);
        // Eight seconds on the brake stop the car and then reverse it, so the gear reads R and the
        // forward velocity is negative.
        Run("drive 0 -1 8");
        Assert.Equal("R", Text("Gear"));
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void EngineSoundFollowsTheRpmAndIsSilentWhilePaused()
    {
        Begin(1);
        EngineSound es = Player.GetComponent<EngineSound>();
        AudioSource idle = Field<AudioSource>(es, "soundIdle"), on = Field<AudioSource>(es, "soundOn"), off = Field<AudioSource>(es, "soundOff");
        Run("wait 0.5");
        Assert.True(idle.isPlaying);
        // With the engine idling the idle sound plays; throttle then makes the on sound louder
        // than idle and raises its pitch above 1.
        Run("drive 0 1 0.6");
        Assert.True(on.isPlaying);
        Assert.True(on.volume > idle.volume);
        Assert.True(on.pitch > 1f);
        // Letting go makes the off sound louder than the on sound.
        Run("wait 0.5");
        Assert.True(off.volume > on.volume);
        // Pausing must silence all three engine sounds.
        Run("key Pause");
        Assert.False(idle.isPlaying || on.isPlaying || off.isPlaying);
    }

    [Fact]
    public void PassingASegmentBuildsTheNextAndRemovesThePassedOne()
    {
        Begin(1);
        LevelController.level = 3;
        // At level 3, at z 180 and at 30 m/s, one second is enough to pass the next trigger.
        Drive(30, 180);
        Run("wait 1");
        // Passing it builds Level4 at z 198.5, removes Level0, and moves the LevelCollider to 40
        // before the new segment.
        Assert.Equal(198.5f, Find("Level4").transform.position.z);
        Assert.Null(Find("Level0"));
        Assert.Equal(4, TrafficSpawner.numberOfCarsToSpawn);
        Assert.Equal(-40f + 198.5f, GameObject.FindGameObjectWithTag("LevelCollider").transform.position.z);
        // Four cars are expected per spawn and four bench copies in the scene.
        Assert.Equal(4, Host.scene.Count(o => o.name == "Bench(Clone)"));
    }

    [Fact]
    public void TrafficDrivesInItsLaneKeepsComingAndIsRemovedAtTheBarrier()
    {
        Begin(1);
        GameObject[] cars = GameObject.FindGameObjectsWithTag("Traffic");
        Drive(0, 14);
        Assert.Equal(2, cars.Length);
        foreach (GameObject car in cars)
        {
            // Each starting car is pushed 0.5 off its lane, so that the test can see it steer
            // back.
            car.transform.position = car.transform.position + new Vector3(0.5f, 0, 0);
        }
        Run("wait 1");
        foreach (GameObject car in cars)
        {
            int lane = car.GetComponent<TrafficCarMovement>().currentLane;
            // Lanes are numbered from 1, hence lane - 1 into laneXpos; lanes 1 and 2 drive forward
            // and the higher lanes come the other way.
            Assert.Equal(TrafficSpawner.laneXpos[lane - 1], car.transform.position.x);
            Assert.Equal(lane <= 2, car.GetComponent<Rigidbody>().velocity.z > 0);
        }
        Run("wait 10");
        // The player waits at z 14 while, within ten more seconds, the spawner reaches 5 cars in
        // all and the oncoming starting car has left the scene.
        Assert.Equal(5, TrafficSpawner.carsSpawned);
        Assert.DoesNotContain(cars.First(c => c.GetComponent<TrafficCarMovement>().currentLane > 2), Host.scene);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LeftLanesStillGetCarsWhenTheRightLanesRunOutOfPlaces(bool withPlayer)
    {
        Begin(1);
        // Both lane directions are set the same and 18 cars are asked for, so the right lanes run
        // out of places; a new car must still appear in lane 3 or higher, whether the directions
        // are true or false.
        LevelController.rightLaneDirection = LevelController.leftLaneDirection = withPlayer;
        TrafficSpawner.numberOfCarsToSpawn = 18;
        GameObject[] before = GameObject.FindGameObjectsWithTag("Traffic");
        Drive(0, 14);
        Run("wait 10.5");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Traffic").Except(before), c => c.GetComponent<TrafficCarMovement>().currentLane > 2);
    }

    [Fact]
    public void HardHitsDestroyObstaclesAndSoftOnesLeaveThemInPlace()
    {
        Begin(1);
        GameObject hard = Place("obstaclePrefabs", 0, 1.75f, 10);
        Drive(25);
        Run("wait 0.5");
        // At 25 m/s the obstacle 10 ahead is destroyed and thrown above y 1, durability falls from
        // 200 to between 180 and 185, and the hit scores 240 points.
        Assert.True(hard.GetComponent<ObstacleDestroyer>().destroyed);
        Assert.True(hard.transform.position.y > 1);
        Assert.InRange(int.Parse(Text("Durability")), 180, 185);
        Assert.Equal("Destroyed obstacle  +240  +x0.2", Text("Message1"));
        Assert.Equal(240, Player.GetComponent<Scorer>().destructionScore);
        GameObject soft = Place("obstaclePrefabs", 0, 1.75f, Player.transform.position.z + 6);
        int durability = int.Parse(Text("Durability"));
        Drive(10);
        Run("wait 1");
        Assert.False(soft.GetComponent<ObstacleDestroyer>().destroyed);
        Assert.Equal(0.5f, soft.transform.position.y);
        // At 10 m/s the obstacle 6 ahead stays at y 0.5 and the hit takes exactly 4 off the
        // durability.
        Assert.Equal(durability - 4, int.Parse(Text("Durability")));
    }

    [Fact]
    public void HardHitsDestroyTrafficAndSoftOnesScratchIt()
    {
        Begin(1);
        GameObject oncoming = Place("carPrefabs", 0, 1.75f, 12);
        // Turning the car round and putting it in lane 2 makes it oncoming in the player's lane.
        oncoming.transform.Rotate(0, 180, 0);
        oncoming.GetComponent<TrafficCarMovement>().currentLane = 2;
        Drive(25);
        Run("wait 0.6");
        Assert.True(oncoming.GetComponent<TrafficDestroyer>().destroyed);
        // The oncoming car hit at 25 m/s gives 750 points and +x0.5, is thrown up and takes
        // durability below 160; three seconds later it has been removed from the scene.
        Assert.Equal("Destroyed traffic  +750  +x0.5", Text("Message1"));
        Assert.True(oncoming.transform.position.y > 1);
        Assert.True(int.Parse(Text("Durability")) < 160);
        Run("wait 3");
        Assert.DoesNotContain(oncoming, Host.scene);
        GameObject ahead = Place("carPrefabs", 0, 1.75f, Player.transform.position.z + 6);
        ahead.GetComponent<TrafficCarMovement>().currentLane = 2;
        Drive(10);
        Run("wait 0.5");
        Assert.False(ahead.GetComponent<TrafficDestroyer>().destroyed);
        // The car ahead is hit at 10 m/s from behind, so the x offset is smaller than the z
        // offset, side stays false and it is only scratched.
        Assert.False(ahead.GetComponent<CollisionSide>().side);
        Assert.Equal("Scratched traffic  +55", Text("Message1"));
    }

    [Fact]
    public void ASideHitOnTrafficCountsAsSide()
    {
        Begin(1);
        // The car is placed in the x 5.25 lane beside the player and moves at the player's 10 m/s,
        // so steering right hits it from the side.
        GameObject car = Place("carPrefabs", 0, 5.25f, 0);
        car.GetComponent<TrafficCarMovement>().forwardForce = 5;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Drive(10);
        Run("drive 1 0 1");
        // With the car 3.5 away in x and about level in z, |x| is greater than |z| and
        // CollisionSide records a side hit; the scratch leaves durability at 181.
        Assert.True(car.GetComponent<CollisionSide>().side);
        Assert.StartsWith("Scratched traffic", Text("Message1"));
        Assert.Equal("181", Text("Durability"));
    }

    [Theory]
    [InlineData(0.5f, "200", 0.5f)]
    [InlineData(20f, "165", 4f)]
    public void HolesDamageAndSlowLessAsTheSpeedFalls(float speed, string durability, float speedAfter)
    {
        Begin(1);
        Drive(speed, 167.9f);
        Run("wait 0.5");
        Assert.Equal(durability, Text("Durability"));
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.z, speedAfter * 0.9f, speedAfter);
        Assert.Equal("Ran over hole  +120", Text("Message1"));
    }

    [Fact]
    public void NightDarkensTheSkyAndTurnsTheCarLightsOn()
    {
        Begin(1);
        Light carLights = Player.transform.Find("CarLights").GetComponent<Light>();
        Assert.False(carLights.enabled);
        LevelController.night = true;
        // The night flag takes effect only when the scene is built, so the level is restarted
        // after setting it.
        Run("Pause", "Restart");
        Assert.True(Player.transform.Find("CarLights").GetComponent<Light>().enabled);
        Assert.Equal(0f, Find("Sun").GetComponent<Light>().intensity);
        // At night the car lights are on, the sun's intensity is 0 and the sky's red is 0.05.
        Assert.Equal(0.05f, Camera.main.backgroundColor.r);
    }

    [Fact]
    public void CameraFollowsBillboardsFaceItAndTheCarTiltsWithSteering()
    {
        Begin(1);
        Run("drive 1 1 0.5");
        Transform camera = Camera.main.transform, cameraPosition = Player.transform.Find("CameraPosition");
        Assert.Equal(cameraPosition.position, camera.position);
        // Steering right tilts the car to a negative z rotation.
        Assert.True(Player.transform.Find("Car").localRotation.z < -0.01f);
        Transform billboard = Find("Billboard").transform;
        Vector3 toCamera = camera.position - billboard.position;
        // A point ahead of the billboard, at the camera's distance along its forward, must lie
        // within 0.01 times the square of the z gap from the camera; the billboard must face the
        // camera more closely the nearer it is.
        Assert.InRange(Vector3.Distance(billboard.position + billboard.forward * Vector3.Distance(camera.position, billboard.position), camera.position), 0f, 0.01f * toCamera.z * toCamera.z);
        Run("wait 2");
        // After two seconds without steering the tilt is back to between -0.001 and 0.
        Assert.InRange(Player.transform.Find("Car").localRotation.z, -0.001f, 0f);
        RyanMode.rm = false;
        Begin(0);
        RyanMode.rm = true;
        Assert.False(Find("RyanMode").GetComponent<SpriteRenderer>().enabled);
    }
}
