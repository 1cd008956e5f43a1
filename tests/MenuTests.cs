/*
 * Drives the main, settings and pause menus by clicking buttons by name and waiting. Each step
 * checks which panels are open, the camera's x, the settings texts, the statics that Play sets and
 * the scene index. Panel changes are checked only after a wait, because the swap waits for the
 * camera to arrive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuSwapsPanelsOnceTheCameraIsInPlace()
    {
        Begin(0);
        Assert.Equal("MainMenu", Menus());
        Assert.Equal(0f, Camera.main.transform.position.x);
        Run("Settings");
        // Right after the click no panel is open; SettingsMenu appears only once the camera has
        // reached it, a second later.
        Assert.Equal("", Menus());
        Run("wait 1");
        Assert.Equal("SettingsMenu", Menus());
        // The settings panel is seen with the camera somewhere between x 10 and 12.
        Assert.InRange(Camera.main.transform.position.x, 10f, 12f);
        Run("Back", "wait 1");
        Assert.Equal("MainMenu", Menus());
    }

    [Fact]
    public void ScrollersLoopOrStopAtTheEndsAndTheChoiceIsShownAgain()
    {
        Begin(0);
        // Starting from the zeros Begin sets, a left press on time of day wraps round to Night,
        // while a left press on difficulty stays at Easy.
        Run("Settings", "wait 1", "TimeOfDayLeft", "DifficultyLeft");
        Assert.Equal("Night", Text("TimeOfDayText"));
        Assert.Equal("Easy", Text("DifficultyText"));
        // Three right presses from Easy stop at Hard instead of wrapping, and a right press on
        // time of day goes from Night back to Day.
        Run("TimeOfDayRight", "DifficultyRight", "DifficultyRight", "DifficultyRight");
        Assert.Equal("Day", Text("TimeOfDayText"));
        Assert.Equal("Hard", Text("DifficultyText"));
        // Night is chosen again before playing, so after pausing and going back to the menu the
        // texts must show the saved choice, not the defaults.
        Run("TimeOfDayRight", "Back", "wait 1", "Play", "key Pause", "Menu", "wait 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Night", Text("TimeOfDayText"));
        Assert.Equal("Hard", Text("DifficultyText"));
    }

    /// <summary>
    /// Difficulty 0, 1 and 2 expect the lane directions (true, true), (true, false) and (false,
    /// false); one right press on time of day gives Night, which Play stores in
    /// LevelController.night.
    /// </summary>
    [Theory]
    [InlineData(0, true, true)]
    [InlineData(1, true, false)]
    [InlineData(2, false, false)]
    public void PlayAppliesTheSettingsAndLoadsTheRoad(int difficulty, bool rightLaneDirection, bool leftLaneDirection)
    {
        Begin(0);
        Run("Settings", "wait 1", "TimeOfDayRight");
        for (int i = 0; i < difficulty; i++)
        {
            Run("DifficultyRight");
        }
        Run("Back", "wait 1", "Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(LevelController.night);
        Assert.Equal((rightLaneDirection, leftLaneDirection), (LevelController.rightLaneDirection, LevelController.leftLaneDirection));
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Begin(0);
        Run("Exit");
        // Quitting also ends Main's read loop and any frames still running in Frames.
        Assert.True(Host.quitting);
    }

    [Fact]
    public void PauseFreezesTheGameAndItsMenuResumesRestartsOrGoesToTheMenu()
    {
        Begin(1);
        // "key Pause" presses the Pause input, while later steps click the on-screen button named
        // Pause.
        Run("drive 0 1 1", "key Pause");
        Assert.Equal("PauseMenu", Menus());
        float z = Player.transform.position.z;
        Run("wait 1");
        // A second of frames while paused must leave the car's z unchanged.
        Assert.Equal(z, Player.transform.position.z);
        Assert.False(Field<AudioSource>(Player.GetComponent<EngineSound>(), "soundOn").isPlaying);
        Run("Resume", "wait 0.1");
        Assert.Equal("", Menus());
        Assert.True(Player.transform.position.z > z);
        // The level is raised to 5 only so that Restart can be seen to bring it back to 0.
        LevelController.level = 5;
        Run("Pause", "Restart");
        Assert.Equal(0, LevelController.level);
        Assert.Equal(0f, Player.transform.position.z);
        Assert.Equal("", Menus());
        Run("Pause", "Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
