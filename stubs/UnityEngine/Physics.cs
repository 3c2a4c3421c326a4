// Stand-in for the Unity engine, not the engine: plain physics on a flat ground plane at y = 0,
// with sphere triggers between colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // The trigger sphere around the object's position (SphereCollider's and CharacterController's radius).
        public float radius = 0.5f;

        internal bool moves => this is CharacterController || GetComponent<Rigidbody>() != null;
    }

    public class SphereCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Move only clamps to the ground plane and passes through every collider, whereas Unity's
        /// CharacterController is stopped by colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var start = transform.position;
            var end = start + motion;
            isGrounded = end.y <= 0f;
            if (isGrounded) end.y = 0f;
            transform.position = end;
            velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 linearVelocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            linearVelocity += force / mass * (mode == ForceMode.Impulse ? 1f : Engine.FixedStep);
        }

        /// <summary>
        /// The position is set at once and y is clamped at 0, whereas Unity moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            position.y = Mathf.Clamp(position.y, 0f, float.MaxValue);
            transform.position = position;
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        private const float Gravity = -9.81f;

        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        // The ground is on layer Default (bit 0); a ray without a mask sees every layer.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            var distance = origin.y / -d.y;
            if (d.y >= 0f || origin.y < 0f || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = origin + d * distance, distance = distance };
            return true;
        }

        /// <summary>
        /// Only the ground plane counts and queryTriggerInteraction is ignored, whereas Unity tests
        /// the sphere against every collider on the mask.
        /// </summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return (layerMask & 1) != 0 && position.y - radius <= 0f;
        }

        internal static void Step(float seconds)
        {
            var live = GameObject.Scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToArray();
            foreach (var body in live.OfType<Rigidbody>())
            {
                body.linearVelocity.y += Gravity * seconds;
                var position = body.transform.position + body.linearVelocity * seconds;
                if (position.y <= 0f)
                {
                    position.y = 0f;
                    body.linearVelocity = Vector3.zero;
                }
                body.transform.position = position;
            }

            var colliders = live.OfType<Collider>().Where(c => c.enabled).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
            {
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Every overlapping pair gets OnTriggerEnter, since there is no isTrigger flag
                    // here; Unity sends trigger messages only when one of the two colliders is a
                    // trigger.
                    if (a.gameObject != b.gameObject && (a.moves || b.moves)
                        && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                    {
                        touching.Add((a, b));
                    }
                }
            }

            var entered = touching.Except(_touching).ToArray();
            var exited = _touching.Except(touching).ToArray();
            _touching = touching;
            foreach (var (a, b) in exited)
            {
                a.gameObject.SendToAll("OnTriggerExit", b);
                b.gameObject.SendToAll("OnTriggerExit", a);
            }
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendToAll("OnTriggerEnter", b);
                b.gameObject.SendToAll("OnTriggerEnter", a);
            }
        }

        internal static void Clear()
        {
            _touching.Clear();
        }
    }
}
