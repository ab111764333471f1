// Stand-in for Unity's physics (Physics, Rigidbody, Collider, BoxCollider, CharacterController):
// a ground plane at y = 0, falling bodies and trigger messages between axis-aligned boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves the rigidbodies and sends trigger messages where a trigger overlaps another collider.
    /// </summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> pairs = new();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * dt;
                Vector3 position = body.transform.position + body.velocity * dt;
                if (position.y <= 0)
                {
                    position.y = 0;
                    body.velocity = Vector3.zero;
                }
                body.transform.position = position;
            }

            List<Collider> live = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).OrderBy(c => c.id).ToList();
            HashSet<(Collider, Collider)> touching = new();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].Overlaps(live[j]))
                        touching.Add((live[i], live[j]));
            HashSet<(Collider, Collider)> before = pairs;
            pairs = touching;
            foreach (var (a, b) in touching)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.Send(a.gameObject, message, b);
                Engine.Send(b.gameObject, message, a);
            }
            // A collider that was disabled, deactivated or destroyed drops out without a message.
            foreach (var (a, b) in before.Where(p => !touching.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)))
            {
                Engine.Send(a.gameObject, "OnTriggerExit", b);
                Engine.Send(b.gameObject, "OnTriggerExit", a);
            }
        }
    }

    /// <summary>
    /// How AddForce applies its force; an impulse changes the velocity at once.
    /// </summary>
    public enum ForceMode
    {
        Impulse
    }

    /// <summary>
    /// A body that falls with gravity, keeps its velocity and stops on the ground.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    /// <summary>
    /// An axis-aligned box of center and size about its transform.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 distance = transform.position + center - other.transform.position - other.center;
            Vector3 reach = (size + other.size) / 2;
            return System.Math.Abs(distance.x) < reach.x && System.Math.Abs(distance.y) < reach.y && System.Math.Abs(distance.z) < reach.z;
        }
    }

    /// <summary>
    /// The collider that a scene adds to a plain object.
    /// </summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Moves its transform and tells whether the last move reached the ground.
    /// </summary>
    public class CharacterController : Collider
    {
        public float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0;
            if (isGrounded) position.y = 0;
            transform.position = position;
        }
    }
}
