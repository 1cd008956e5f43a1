/*
 * Gives every test the same start and the same tools. Begin puts the game's shared statics back to
 * fixed values, seeds Random and loads a scene, then runs one frame. Run passes commands through
 * Program.Execute and fails the test on any command it does not know. The other helpers find
 * texts, menus and scene objects by name, read private fields by reflection, and move the player
 * or place copies of the traffic spawner's prefabs. Tests run one at a time because they all share
 * these statics.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene of the example with the game's statics reset, and runs the example's commands.
public abstract class GameTest
{
    protected static void Begin(int scene)
    {
        LevelLoader.StaticReset();
        LevelController.night = false;
        LevelController.rightLaneDirection = true;
        LevelController.leftLaneDirection = false;
        SettingsGetter.savedDifficulty = 0;
        SettingsGetter.savedTimeOfDay = 0;
        // mainMenuState is private and static, so reflection is the only way to clear it between
        // tests; a missing field makes GetField return null and SetValue then throws.
        typeof(MainMenuScript).GetField("mainMenuState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Time.timeScale = 1f;
        Host.axes.Clear();
        Host.quitting = false;
        // A fixed seed makes whatever the scene draws from Random repeat from test to test, so
        // counts can be asserted exactly.
        Random.InitState(1);
        // Scenes are registered only once per process; later tests find the builders present and
        // only reload.
        if (SceneManager.sceneBuilders.Count == 0)
        {
            Scenes.Register();
        }
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Execute answers "unknown command" also for a button whose object is inactive, so
            // this catches a click on a menu that is not open yet.
            Assert.DoesNotContain("unknown", Program.Execute(command));
        }
    }

    protected static string Text(string name)
    {
        // First throws when no text object has that name, which fails the test.
        return Scenes.texts.First(t => t.gameObject.name == name).text;
    }

    protected static string Menus()
    {
        return Program.Menus();
    }

    protected static GameObject Find(string name)
    {
        return Host.scene.FirstOrDefault(o => o.name == name);
    }

    protected static T Field<T>(object target, string name)
    {
        // Only fields on the runtime type are found; for a private field declared on a base class
        // GetField returns null and GetValue throws.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    // Sets the player's speed along the road in m/s, and its place when given.
    protected static void Drive(float speed, float z = float.NaN)
    {
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        // NaN means "keep the place", since any real z could be a wanted position.
        if (!float.IsNaN(z))
        {
            // x 1.75 is the x at which the tests place obstacles and cars in the player's path.
            Player.transform.position = new Vector3(1.75f, 0.5f, z);
        }
    }

    // Places a copy of one of the road's prefabs, as the traffic spawner holds them.
    protected static GameObject Place(string prefabs, int index, float x, float z)
    {
        TrafficSpawner spawner = Find("Level0").transform.Find("TrafficSpawner").GetComponent<TrafficSpawner>();
        // The spawner is looked up under Level0, so Place works only while that segment is still
        // in the scene.
        return Object.Instantiate(Field<GameObject[]>(spawner, prefabs)[index], new Vector3(x, 0.5f, z), Quaternion.identity);
    }
}
