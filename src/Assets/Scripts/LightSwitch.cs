/*
 * Enables this object's Light only when LevelController.night is set at start.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour
{
    void Start()
    {
        if (LevelController.night) {
            GetComponent<Light>().enabled = true;
        } else {
            GetComponent<Light>().enabled = false;
        }
    }
}
