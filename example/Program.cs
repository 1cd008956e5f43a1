// The example program: does Unity's part for the game. Loads the menu scene, then reads the player's input from standard
// input, a command a line, runs the frames and prints what the player sees. An optional first argument seeds Random.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // An optional first argument seeds Random so that traffic and other random choices repeat
        // from run to run. A non-numeric argument makes int.Parse throw.
        if (args.Length > 0)
        {
            Random.InitState(int.Parse(args[0]));
        }
        // LoadScene can only find scenes after Register has added their builders.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs before the first status, so the loaded scene has already run once.
        Host.Frame();
        System.Console.WriteLine(Status());
        string line;
        // Input ends at end of stream, or as soon as the game sets quitting.
        while (!Host.quitting && (line = System.Console.ReadLine()) != null)
        {
            System.Console.WriteLine(Execute(line));
        }
    }

    // Runs one command: a button's name, "drive H V S", "wait S" or "key Pause".
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Button names are matched against the whole trimmed line, and only while the button is
        // active. An unmatched line gives the default entry, whose click is null.
        var button = Scenes.buttons.FirstOrDefault(b => b.name == line.Trim() && b.button.activeInHierarchy);
        if (button.click != null)
        {
            button.click();
            Host.Frame();
        }
        else if (words.Length == 4 && words[0] == "drive" && Number(words[1], out float horizontal) && Number(words[2], out float vertical) && Number(words[3], out float seconds))
        {
            // The axes stay held for every frame of the drive and are cleared afterwards, so the
            // next command starts with no input.
            Host.axes["Horizontal"] = horizontal;
            Host.axes["Vertical"] = vertical;
            Frames(seconds);
            Host.axes.Clear();
        }
        else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out seconds))
        {
            Frames(seconds);
        }
        else if (words.Length == 2 && words[0] == "key" && words[1] == "Pause")
        {
            // Pause is the only key accepted.
            Host.PressButton(words[1]);
            Host.Frame();
        }
        else
        {
            return "unknown command: " + line;
        }
        return Status();
    }

    static bool Number(string word, out float value)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static void Frames(float seconds)
    {
        // The frame count is seconds / fixedDeltaTime rounded up. With a step of 0.02, "wait 1"
        // runs 50 frames and "wait 0.01" runs 1. Zero or negative seconds run none.
        for (int i = 0; i < seconds / Time.fixedDeltaTime && !Host.quitting; i++)
        {
            Host.Frame();
        }
    }

    // The scene, the menus that are open and each active text by its object's name.
    public static string Status()
    {
        // Only active texts that are not empty are listed.
        var parts = Scenes.texts.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)).Select(t => t.gameObject.name + ": " + t.text);
        // The result reads scene first, then menus, then the texts. Each Prepend goes to the
        // front, so the scene is prepended last.
        return string.Join(" | ", parts.Prepend("menus: " + Menus()).Prepend("scene " + SceneManager.GetActiveScene().buildIndex));
    }

    public static string Menus()
    {
        // This is empty when no menu is open, and the tests compare against "".
        return string.Join(", ", Scenes.menus.Where(m => m.activeInHierarchy).Select(m => m.name));
    }
}
