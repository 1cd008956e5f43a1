/*
 * Switches between two menu panels, each tied to a CameraMover position. The static mainMenuState
 * remembers which panel was shown across scene reloads. On a switch, the outgoing panel hides at
 * once and the camera glides to its new position. Update then shows the incoming panel once
 * CameraMover reports inPosition. Starting a game first stores the chosen settings through
 * SettingsGetter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenuScript : MonoBehaviour
{
    [SerializeField]
    private AudioSource buttonSound;
    [SerializeField]
    private SettingsGetter settingsGetter;
    [SerializeField] 
    private CameraMover cameraMover;
    [SerializeField]
    private GameObject menu1, menu2;
    /// <summary>
    /// False means menu1 at camera position 0, true means menu2 at position 1; being static,
    /// returning to this scene reopens the last panel.
    /// </summary>
    private static bool mainMenuState = false;

    private bool showingMenu = true;
    
    void Start()
    {
        if (mainMenuState == false)
        {
            cameraMover.currentPosition = 0;
            menu1.SetActive(true);
            menu2.SetActive(false);
        }
        else
        {
            cameraMover.currentPosition = 1;
            menu1.SetActive(false);
            menu2.SetActive(true);
        }
        // Snapping the camera at start skips the glide, so the view matches the panel shown right
        // away.
        cameraMover.ImmediateMove();
    }

    void Update()
    {
        if (!showingMenu)
        {
            if (cameraMover.inPosition)
            {
                showingMenu = true;
                if (mainMenuState == false)
                {
                    menu1.SetActive(true);
                }
                else
                {
                    menu2.SetActive(true);
                }

            }
        }
    }

    public void LoadGame()
    {
        buttonSound.Play();
        // Settings are written into LevelController before the game scene loads.
        settingsGetter.UpdateSettings();
        LevelLoader.LoadGame();
    }

    public void ExitGame()
    {
        buttonSound.Play();
        LevelLoader.ExitGame();
    }

    public void ChangeMenuState()
    {
        buttonSound.Play();
        mainMenuState = !mainMenuState;
        if (mainMenuState == false)
        {
            menu2.SetActive(false);
            cameraMover.currentPosition = 0;
        }
        else
        {
            menu1.SetActive(false);
            cameraMover.currentPosition = 1;
        }

        // Clearing showingMenu hands over to Update, which activates the new panel once the camera
        // is near its target.
        showingMenu = false;
    }
}
