using UnityEngine;

public class NightLevel : MonoBehaviour
{
    [SerializeField]
    Camera mainCamera;
    [SerializeField]
    Light mainLight;

    /// <summary>
    /// Sets the camera background and main light intensity for night or day from
    /// LevelController.night, read only once at start.
    /// </summary>
    void Start()
    {
        if (LevelController.night) {
            mainCamera.backgroundColor = new Color(0.05f, 0.05f, 0.10f);
            mainLight.intensity = 0;
        } else {
            mainCamera.backgroundColor = new Color(0.47f, 0.75f, 0.9f);
            mainLight.intensity = 1;
        }
    }

    void Update()
    {
        
    }
}
