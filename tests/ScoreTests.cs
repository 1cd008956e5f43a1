/*
 * Checks durability and damage, the smoke, game over and revival, the collectibles, the score
 * multiplier and the info board on the road. Damage is dealt straight through
 * PlayerLife.dealDamage and collectibles are placed as prefab copies. The test then runs frames
 * and reads the durability, info, message and game-over texts or the Scorer's values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : GameTest
{
    [Fact]
    public void DurabilitySmokesAtThirtyAndTenPercentAndAtZeroTheGameIsOver()
    {
        Begin(1);
        PlayerLife life = Player.GetComponent<PlayerLife>();
        Drive(10);
        life.dealDamage(146);
        Run("wait 1");
        Assert.Equal("59", Text("Durability"));
        // 59 of 200 is 0.295, which is just under the thirty percent at which the first smoke
        // starts.
        Assert.InRange(Find("DurabilityBar").GetComponent<Image>().fillAmount, 0.29f, 0.3f);
        Assert.True(Field<ParticleSystem>(life, "smoke1").isPlaying);
        life.dealDamage(45);
        Run("wait 0.1");
        Assert.True(Field<ParticleSystem>(life, "smoke2").isPlaying);
        // 45 more damage goes below ten percent, where the second smoke replaces the first.
        Assert.False(Field<ParticleSystem>(life, "smoke1").isPlaying);
        life.dealDamage(100);
        Run("wait 1");
        // At zero durability movement and the car's tilt stop at once, and the game-over menu
        // follows within 1.5 more seconds.
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.False(Player.transform.Find("Car").GetComponent<Tilter>().enabled);
        Run("wait 1.5");
        int score = Player.GetComponent<Scorer>().GetScore();
        Assert.InRange(score, 15, 25);
        Assert.Equal("GameOverMenu", Menus());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Score: " + score, Text("GameOverScore"));
        // Earned is the score divided by 10 in integers, so a score of 23 gives $2.
        Assert.Equal("Earned: $" + score / 10, Text("GameOverEarned"));
        Assert.Equal("", Text("Info1"));
    }

    [Fact]
    public void DamageAtOrBelowTheMinimumIsIgnored()
    {
        Begin(1);
        PlayerLife life = Player.GetComponent<PlayerLife>();
        life.dealDamage(life.minDamage);
        Run("wait 0.1");
        Assert.Equal("200", Text("Durability"));
        // Damage equal to minDamage does nothing, and one more point takes off exactly 1, so only
        // the part above minDamage counts.
        life.dealDamage(life.minDamage + 1);
        Run("wait 0.1");
        Assert.Equal("199", Text("Durability"));
    }

    [Fact]
    public void ARepairBeforeTheGameOverScreenRevives()
    {
        Begin(1);
        // 300 damage empties the durability, and the repair is placed on the player within the
        // delay before the game-over screen.
        Player.GetComponent<PlayerLife>().dealDamage(300);
        Run("wait 0.2");
        Place("collectiblePrefabs", 0, 1.75f, 0);
        Run("wait 3");
        // The revive leaves 40 durability, movement back on, no menu open and time running again.
        Assert.Equal("40", Text("Durability"));
        Assert.True(Player.GetComponent<PlayerMovement>().enabled);
        Assert.Equal("", Menus());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CollectiblesBobAndRepairRaiseTheMultiplierOrBoostThePower()
    {
        Begin(1);
        Player.GetComponent<PlayerLife>().dealDamage(105);
        GameObject repair = Place("collectiblePrefabs", 0, 1.75f, 8);
        Place("collectiblePrefabs", 1, 1.75f, 12);
        Place("collectiblePrefabs", 2, 1.75f, 16);
        // The first wait only lets the collectible start its motion before its height is recorded.
        Run("wait 0.1");
        float y = repair.transform.position.y;
        Drive(30);
        Run("wait 0.1");
        // At 30 m/s all three collectibles, 8, 12 and 16 ahead, are reached within 0.6 seconds.
        Assert.NotEqual(y, repair.transform.position.y);
        Run("wait 0.5");
        Assert.DoesNotContain(repair, Host.scene);
        Assert.True(Find("CollectSound").GetComponent<AudioSource>().isPlaying);
        // The repair adds 40 to the durability left after the damage, giving 140.
        Assert.Equal("140", Text("Durability"));
        Assert.Equal(1.5f, Player.GetComponent<Scorer>().BaseScoreMultiplier);
        Assert.Equal(0.2f, Field<float>(Player.GetComponent<PlayerMovement>(), "powerBoost"));
    }

    [Fact]
    public void DistanceScoresWithTheMultiplierAndWrongWayDrivingRaisesIt()
    {
        Begin(1);
        Scorer scorer = Player.GetComponent<Scorer>();
        Drive(30);
        Run("wait 1");
        Assert.True(scorer.isStreakSpeed);
        Assert.Equal("Speed streak  x1", Text("Info1"));
        // One second at 30 m/s counts a speed streak at x1 and scores between 25 and 30 for the
        // distance.
        Assert.InRange(scorer.GetScore(), 25, 30);
        // x -1.75 is the other side of the road, which counts as driving the wrong way while
        // leftLaneDirection is false.
        Player.transform.position = new Vector3(-1.75f, 0.5f, Player.transform.position.z);
        Drive(30);
        Run("wait 1");
        Assert.Equal("Speed streak  x2", Text("Info1"));
        Assert.Equal("Wrong way  x2", Text("Info2"));
        // The second is scored at x2, so it adds between 50 and 60 to the score.
        Assert.InRange(scorer.GetScore(), 25 + 50, 30 + 60);
        // With that side now going the player's way, the wrong-way bonus ends and the multiplier
        // drops back to 1.
        LevelController.leftLaneDirection = true;
        Run("wait 0.1");
        Assert.Equal(1f, scorer.scoreMultiplier);
        Assert.Equal("", Text("Info2"));
    }

    [Fact]
    public void TheMultiplierFallsBackWhenTheStreakEnds()
    {
        Begin(1);
        Scorer scorer = Player.GetComponent<Scorer>();
        Drive(30);
        Run("wait 0.1");
        scorer.CollectibleIncreaseMultiplier();
        Run("wait 0.1");
        // A collectible during a streak lifts the multiplier to 1.5.
        Assert.Equal(1.5f, scorer.scoreMultiplier);
        Drive(10);
        Run("wait 0.1");
        // Dropping to 10 m/s ends the streak, and with it the collectible's extra multiplier.
        Assert.Equal(1f, scorer.scoreMultiplier);
        Assert.Equal("", Text("Info1"));
    }

    [Fact]
    public void TheInfoBoardShowsTheNewestFirstAndTheOldestGoesAfterThreeSeconds()
    {
        Begin(1);
        InfoBoard info = GameObject.FindGameObjectWithTag("Info").GetComponent<InfoBoard>();
        info.AddInfo("first");
        Run("wait 1");
        info.AddInfo("second");
        Run("wait 0.1");
        // The newest message shows in Message1 and the older one moves down to Message2.
        Assert.Equal("second", Text("Message1"));
        Assert.Equal("first", Text("Message2"));
        Run("wait 2");
        Assert.Equal("second", Text("Message1"));
        // About 3.1 seconds after it was added the first message is gone, while the second, 2.1
        // seconds old, stays.
        Assert.Equal("", Text("Message2"));
    }
}
