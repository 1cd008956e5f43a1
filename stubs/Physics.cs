// A stand-in for the Unity engine (Unity is the host and is not rebuilt here): rigidbodies, box colliders aligned
// with the axes, trigger and collision messages, and raycasts. No gravity and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds two of Unity's four modes; Impulse and Acceleration are absent.
    /// </summary>
    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool freezeRotation;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity = velocity + (mode == ForceMode.VelocityChange ? force : force * (Time.fixedDeltaTime / mass));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Step()
        {
            foreach (Rigidbody body in Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.position = body.position + body.velocity * Time.fixedDeltaTime;
                body.velocity = body.velocity * Mathf.Clamp01(1f - body.drag * Time.fixedDeltaTime);
            }
            BoxCollider[] colliders = Live<BoxCollider>().ToArray();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    if (a.transform.root != b.transform.root && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Overlap(a, b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            var live = new HashSet<BoxCollider>(colliders);
            var started = touching.Except(contacts).ToArray();
            var ended = contacts.Except(touching).Where(p => live.Contains(p.Item1) && live.Contains(p.Item2)).ToArray();
            contacts = touching;
            // Only Enter and Exit are sent; Unity also sends OnTriggerStay and OnCollisionStay on
            // each step while a contact lasts.
            foreach (var pair in started)
            {
                Send(pair.Item1, pair.Item2, "Enter");
            }
            foreach (var pair in ended)
            {
                Send(pair.Item1, pair.Item2, "Exit");
            }
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            return Host.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => !(c is Collider collider) || collider.enabled);
        }

        static void Send(BoxCollider a, BoxCollider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Host.Message(a.gameObject, "OnTrigger" + phase, b);
                Host.Message(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Host.Message(a.gameObject, "OnCollision" + phase, new Collision { gameObject = b.gameObject });
                Host.Message(b.gameObject, "OnCollision" + phase, new Collision { gameObject = a.gameObject });
            }
        }

        static Vector3 Center(BoxCollider box)
        {
            return box.transform.position + box.center;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = Center(a) - Center(b);
            return Mathf.Abs(d.x) * 2 < a.size.x + b.size.x && Mathf.Abs(d.y) * 2 < a.size.y + b.size.y && Mathf.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        // The nearest collider that the ray enters within maxDistance; one that holds the origin is not met.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // Enter is measured in multiples of direction, so maxDistance is a world distance only
            // when direction has length 1; Unity normalizes direction itself.
            float nearest = maxDistance;
            foreach (BoxCollider box in Live<BoxCollider>())
            {
                Vector3 min = Center(box) - box.size * 0.5f, max = Center(box) + box.size * 0.5f;
                float enter = 0f, exit = float.MaxValue;
                Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit);
                Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit);
                Slab(origin.z, direction.z, min.z, max.z, ref enter, ref exit);
                if (enter > 0f && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        static void Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0f)
            {
                if (origin <= min || origin >= max)
                {
                    exit = -1f;
                }
                return;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = System.Math.Max(enter, System.Math.Min(t1, t2));
            exit = System.Math.Min(exit, System.Math.Max(t1, t2));
        }
    }
}
