/*
 * Makes a physics obstacle react to collisions: traffic contact or a weak player hit snaps it back
 * to its starting pose, while a strong enough player hit launches it with a random upward and
 * sideways push, disables its collider and removes it three seconds later. Damage comes from
 * PlayerLife.GetDamage, using the player's absolute velocity and the side reported by
 * CollisionSide, whose cooldown blocks repeated hits. Falling below y = -2 also removes it.
 */
using UnityEngine;

public class ObstacleDestroyer : MonoBehaviour
{
    [SerializeField] private float jumpOnDestroy = 1000f;
    private static float timeToDestroy = 3f;

    public float damageMultiplier;
    public float damageToDestroy;
    public int scoreForDestroy;
    public float scoreMultiplierIncrease;

    public bool destroyed;

    private Rigidbody rb;

    Quaternion currentRotation;
    Vector3 currentPosition;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = false;

        currentRotation = transform.rotation;
        currentPosition = transform.position;

        rb.freezeRotation = true;
        Invoke("UnfreezeRotation", 1f);
    }

    private void Update() {
        if (rb.position.y < -2) {
            Destr();
        }
    }

    void UnfreezeRotation() {
        rb.freezeRotation = false;
    }

    public void Hit(bool destroy) {
        // Once destroyed, further hits are ignored, so the launch force and destroy timer run only
        // once.
        if (destroyed) { return; }

        if (destroy) {
            rb.isKinematic = false;
            destroyed = true;
            NoCollider();
            Invoke("Destr", timeToDestroy);

            rb.AddForce(
                transform.up * jumpOnDestroy * 
                Random.Range(0.5f, 1.5f) + transform.right * Random.Range(-0.75f, 0.75f) * jumpOnDestroy
            );
        }
        else {
            // Being kinematic while the saved pose is restored keeps physics from moving it;
            // ResetKinematic restores physics 0.1 s later.
            rb.isKinematic = true;
            transform.rotation = currentRotation;
            transform.position = currentPosition;
            Invoke("ResetKinematic", 0.1f);
        }
    }

    void Destr() {
        Destroy(gameObject);
    }

    void NoCollider() {
        GetComponent<Collider>().enabled = false;
    }

    void ResetKinematic() {
        rb.isKinematic = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Traffic")) {
            Hit(false);
        }

        if (collision.gameObject.CompareTag("Player")) {
            // Vertical velocity is cleared on every player contact, even when the cooldown or
            // destroyed checks return early.
            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);

            CollisionSide collSide = GetComponent<CollisionSide>();
            PlayerLife pl = collision.gameObject.GetComponent<PlayerLife>();

            if (collSide.onCooldown) { return; }
            if (destroyed) { return; }

            float speedDifferenceZ = Mathf.Abs(pl.currentVelocity.z);
            float speedDifferenceX = Mathf.Abs(pl.currentVelocity.x);
            float damage = pl.GetDamage(speedDifferenceZ, speedDifferenceX, collSide.side);

            float finalDamage = damage * damageMultiplier;
            pl.dealDamage((int)finalDamage);

            // Uses raw damage times the player's multiplier, not finalDamage: damage 10,
            // multiplier 2, damageToDestroy 15 gives 20 > 15, so it breaks.
            if (damage * pl.damageToObstacleMultiplier > damageToDestroy) {
                Hit(true);
                pl.DestroyObstacle(this);
            } else {
                Hit(false);
            }

            collSide.InvokeResetCooldown();
        }
    }
}
