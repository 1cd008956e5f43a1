/*
 * Carries menu choices between scenes. Start restores two Scrollers from static saved indices.
 * UpdateSettings turns their current indices into LevelController flags and saves the indices
 * again.
 */
using UnityEngine;

public class SettingsGetter : MonoBehaviour
{
    [SerializeField] private Scroller TimeOfDay;
    [SerializeField] private Scroller Difficulty;
    public static int savedDifficulty, savedTimeOfDay;
    void Start()
    {
        Difficulty.SetScroller(savedDifficulty);
        TimeOfDay.SetScroller(savedTimeOfDay);
    }

    void Update()
    {
        
    }

    public void UpdateSettings()
    {
        // Any time-of-day index other than 0 means night.
        if (TimeOfDay.current == 0)
        {
            LevelController.night = false;
        }
        else
        {
            LevelController.night = true;
        }
            savedTimeOfDay = TimeOfDay.current;
        // Difficulty 0 sets both lane flags true, 1 sets only the right lane true, and 2 or higher
        // sets both false.
        if (Difficulty.current == 0)
        {
            LevelController.rightLaneDirection = true;
            LevelController.leftLaneDirection = true;
            
        }
        else if (Difficulty.current == 1)
        {
            LevelController.leftLaneDirection = false;
            LevelController.rightLaneDirection = true;
            
        }
        else
        {
            LevelController.leftLaneDirection = false;
            LevelController.rightLaneDirection = false;
            
        }
        savedDifficulty = Difficulty.current;
    }
}
