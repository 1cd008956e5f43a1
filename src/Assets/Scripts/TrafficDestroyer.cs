/*
 * Handles the player hitting a traffic car. The hit is skipped while the car's CollisionSide is on
 * cooldown or the car is already wrecked. Otherwise PlayerLife turns the speed differences into
 * damage, and the player takes that damage scaled by the side or front multiplier. The car is then
 * either wrecked or scratched, and the cooldown starts. A wreck disables movement and the
 * collider, throws the car up and sideways, and removes it after three seconds.
 */
using UnityEngine;

public class TrafficDestroyer : MonoBehaviour
{
    [SerializeField] private float jumpOnDestroy = 1000f;
    private static float timeToDestroy = 3f;

    public float damageToDestroy;
    public int destroyScore;
    public int scratchScore;
    public float destroyMultiplierIncrease;
    public float scratchMultiplierIncrease;

    public bool destroyed;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            CollisionSide collSide = GetComponent<CollisionSide>();
            PlayerLife pl = collision.gameObject.GetComponent<PlayerLife>();
            Rigidbody rb = GetComponent<Rigidbody>();

            if (collSide.onCooldown) { return; }
            if (destroyed) { return; }

            float speedDifferenceZ = Mathf.Abs(pl.currentVelocity.z - rb.velocity.z);
            float speedDifferenceX = Mathf.Abs(pl.currentVelocity.x - rb.velocity.x);
            float damage = pl.GetDamage(speedDifferenceZ, speedDifferenceX, collSide.side);

            float trafficDamageMultiplier = collSide.side ? pl.sideTrafficDamageMultiplier : pl.frontTrafficDamageMultiplier;
            pl.dealDamage((int)(damage * trafficDamageMultiplier));

            // With damageToDestroy 40, damage 30 at multiplier 1.5 gives 45 and wrecks the car,
            // while damage 20 at the same multiplier only scratches it.
            if (damage * pl.damageToObstacleMultiplier > damageToDestroy)
            {
                Destruct(rb);
                pl.DestroyTraffic(this);
            }
            else
            {
                pl.ScratchTraffic(this);
            }

            collSide.InvokeResetCooldown();
        }
    }

    void Destruct(Rigidbody rb)
    {
        destroyed = true;
        GetComponent<TrafficCarMovement>().enabled = false;
        GetComponent<Collider>().enabled = false;
        Invoke("Destr", timeToDestroy);

        rb.AddForce(
            transform.up * jumpOnDestroy *
            Random.Range(0.5f, 1.5f) + transform.right * Random.Range(-0.75f, 0.75f) * jumpOnDestroy
        );
    }

    void Destr()
    {
        Destroy(gameObject);
    }
}
