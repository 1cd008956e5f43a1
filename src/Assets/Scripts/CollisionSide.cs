using UnityEngine;

public class CollisionSide : MonoBehaviour
{
    [SerializeField] private float cooldown = 0.5f;

    public bool onCooldown;
    public bool side;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // A side hit when the player is more beside than in front or behind
            Vector3 offset = collision.gameObject.transform.position - transform.position;
            side = Mathf.Abs(offset.x) > Mathf.Abs(offset.z);
        }
    }

    public void InvokeResetCooldown()
    {
        onCooldown = true;
        Invoke("ResetCooldown", cooldown);
    }

    void ResetCooldown()
    {
        onCooldown = false;
    }
}
