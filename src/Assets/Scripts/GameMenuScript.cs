/*
 * Toggles an in-game pause menu from the "Pause" button or UI calls. Pausing sets Time.timeScale
 * to 0 and mutes the PlayerMovement and EngineSound through their flags. Restart and menu calls
 * set the time scale back to 1 before handing off to LevelLoader, because timeScale is global and
 * survives a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuScript : MonoBehaviour
{
    [SerializeField]
    private GameObject PauseMenu;
    bool paused = false;
    [SerializeField]
    private PlayerMovement pm;
    [SerializeField]
    private EngineSound es;
    [SerializeField]
    private AudioSource sound;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Pause")){
            
            sound.Play();
            ToPause();          
        }
    }

    public void ToPause()
    {
            sound.Play();
        // The paused flag makes this a toggle: a second call while paused goes through ToResume.
        if (!paused)
            {
                paused = true;
                Silence();
                PauseMenu.SetActive(true);
                Time.timeScale = 0f; 
            } 
            else
            {
                ToResume();
            }
    }

    public void ToResume()
    {
            sound.Play();
        paused = false;
        UnSilence();
        PauseMenu.SetActive(false);
        Time.timeScale = 1f; 
    }

    public void ToRestart()
    {
            sound.Play();
        Time.timeScale = 1f;
        LevelLoader.RestartScene();
    }

    public void ToMenu()
    {
            sound.Play();
        Time.timeScale = 1f;
        LevelLoader.ToMenu();
    }

    /// <summary>
    /// Only the engine sound gets an explicit PauseSound call; UnSilence clears both flags but
    /// makes no matching resume call.
    /// </summary>
    void Silence()
    {
        pm.pauseSound = true;
        es.pause = true;
        es.PauseSound();
    }

    void UnSilence()
    {
        pm.pauseSound = false;
        es.pause = false;
    }
}
