/*
 * Applies a collectible's effects to the player. Start caches the transform of the first
 * Player-tagged object, and Collect calls the PlayerLife, Scorer or PlayerMovement method for each
 * flag that is set.
 */
using UnityEngine;

public class OnCollect : MonoBehaviour
{
    /// <summary>
    /// Static, so every collectible shares one player reference and each Start overwrites it.
    /// </summary>
    private static Transform player;
    [SerializeField]private bool repair;
    [SerializeField]private bool multiplier;
    [SerializeField]private bool speed;

    private void Start()
    {
        player = GameObject.FindGameObjectsWithTag("Player")[0].transform;
        if (player == null)
        {
            Debug.LogError("Player not found");
        }
    }

    public void Collect()
    {
        if (repair)
        {
            player.GetComponent<PlayerLife>().CollectibleRepair();
        }
        if (multiplier)
        {
            player.GetComponent<Scorer>().CollectibleIncreaseMultiplier();
        }
        if (speed)
        {
            player.GetComponent<PlayerMovement>().CollectiblePowerBoost();
        }
    }
}
