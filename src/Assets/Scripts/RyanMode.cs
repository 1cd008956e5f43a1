using UnityEngine;

public class RyanMode : MonoBehaviour
{
    void Start()
    {
        // Sprite visibility at start follows the shared static flag rm.
        GetComponent<SpriteRenderer>().enabled = rm;
    }

    public static bool rm = true;
}
