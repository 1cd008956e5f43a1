/*
 * Holds game-wide state in static fields read across scripts: level count, lane directions and
 * night mode.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class LevelController : MonoBehaviour
{
    public static int level = 0;
    public static bool rightLaneDirection = true;
    public static bool leftLaneDirection = false;
    public static bool night = false;
}
