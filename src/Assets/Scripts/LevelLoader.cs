/*
 * Scene helpers: restart and menu calls first reset static counters in LevelController and
 * TrafficSpawner, since static fields outlive scene loads, then load the scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;


public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// numberOfCarsToSpawn starts at 2, the same step that Infinitor adds every fourth level.
    /// </summary>
    public static void StaticReset()
    {
        LevelController.level = 0;
        TrafficSpawner.numberOfCarsToSpawn = 2;
        TrafficSpawner.carsSpawned = 0;
        TrafficSpawner.obstaclesSpawned = 0;
        TrafficSpawner.collectiblesSpawned = 0;
    }
    public static void RestartScene()
    {
        StaticReset();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static void ToMenu()
    {
        StaticReset();
        SceneManager.LoadScene(0);
    }

    public static void LoadGame()
    {
        SceneManager.LoadScene(1);
    }

    public static void ExitGame()
    {
        Application.Quit();
    }
}
