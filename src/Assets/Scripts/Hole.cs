/*
 * When the player enters the trigger, cuts their forward (z) speed and deals damage that shrinks
 * as speed rises. It then raises the player's score multiplier and adds a multiplied score,
 * reporting it on the shared InfoBoard.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{
    public float minDamageSpeed = 1, maxDamage = 50, speedDamageMultiplier = 0.5f, stopForce = 2f;
    public int score = 100;
    public float scoreMultiplierIncrease = 0.2f;
    /// <summary>
    /// Static, so every Hole's Start reassigns the same reference to the InfoBoard found by the
    /// "Info" tag.
    /// </summary>
    private static InfoBoard info;

    void Start()
    {
        info = GameObject.FindGameObjectWithTag("Info").GetComponent<InfoBoard>();
    }
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Rigidbody playerRb = collision.gameObject.GetComponent<Rigidbody>();
            int damage;
            // Below minDamageSpeed no damage is dealt; above it, damage falls as speed grows, e.g.
            // z speed 20 gives 50 - 20*0.5 = 40, and speeds of 100 or more clamp to 0.
            if (playerRb.velocity.z < minDamageSpeed)
            {
                damage = 0;
            }
            else
            {
                damage = (int)(maxDamage - playerRb.velocity.z * speedDamageMultiplier);
                Debug.Log(damage);
                if (damage < 0)
                {
                    damage = 0;
                }
            }
            // Speed is reduced by the fraction damage/maxDamage, e.g. damage 40 of 50 at speed 20
            // leaves 20 - 0.8*20 = 4; maxDamage is a float, so the division is not truncated.
            float newForce = playerRb.velocity.z - (damage / maxDamage) * playerRb.velocity.z;
            // A player moving backwards (negative z) takes no damage but is left with zero z speed
            // here.
            if (newForce < 0)
            {
                newForce = 0;
            }
            playerRb.velocity = new Vector3(playerRb.velocity.x, playerRb.velocity.y, newForce);
            collision.gameObject.GetComponent<PlayerLife>().dealDamage(damage);
            Scorer scorer = collision.gameObject.GetComponent<Scorer>();
            // The multiplier is raised before UpdateScoreMultiplier, so the score below already
            // uses the raised value.
            scorer.BaseScoreMultiplier += scoreMultiplierIncrease;
            scorer.UpdateScoreMultiplier();
            int total = (int)(score*scorer.scoreMultiplier);
            scorer.destructionScore += total;
            info.AddInfo("Ran over hole  +" + total + (scorer.isStreakSpeed ? ("  +x" + scoreMultiplierIncrease) : ""));
            Debug.Log(gameObject.name + " Ran over hole  +" + total + "  +x" + scoreMultiplierIncrease);
        }
    }

}
