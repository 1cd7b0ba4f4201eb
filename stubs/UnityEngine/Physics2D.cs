// A plain stand-in for Unity's 2D physics: axis-aligned boxes, trigger and collision messages,
// circle overlaps and raycasts with layer masks; written from what the scripts call, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step compares the box pairs that overlap now with those from the last call to choose enter,
    /// stay and exit messages, while the circle and ray queries test each enabled box in the layer
    /// mask directly.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual Vector2 Size => new Vector2();
        internal Vector2 Min => (Vector2)transform.position + offset - Size / 2;
        internal Vector2 Max => (Vector2)transform.position + offset + Size / 2;

        // its own Rigidbody2D, else a parent's
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box ignores the transform's scale and rotation here, unlike Unity, where a
        /// BoxCollider2D's extent follows the lossy scale and rotation.
        /// </summary>
        internal override Vector2 Size => size;
    }

    public class Rigidbody2D : Component
    {
        // moves the transform; nothing blocks
        public void MovePosition(Vector2 position)
        {
            // This stub sets the position at once, unlike Unity, which applies MovePosition during
            // the next physics update.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        internal static Dictionary<(int, int), (Collider2D, Collider2D)> _contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() => Engine.Live().OfType<Collider2D>().Where(c => c.enabled);

        static IEnumerable<Collider2D> Colliders(int mask) => Colliders().Where(c => (mask & (1 << c.gameObject.layer)) != 0);

        static bool Overlap(Collider2D a, Collider2D b) => a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y;

        // after FixedUpdate: enter, stay and exit messages for every pair that one Rigidbody2D moves
        internal static void Step()
        {
            List<Collider2D> all = Colliders().ToList();
            List<Rigidbody2D> bodies = all.Select(c => c.Body).ToList();
            Dictionary<(int, int), (Collider2D, Collider2D)> now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ReferenceEquals(ra, rb) || !Overlap(a, b))
                        continue;
                    (int, int) key = (a._order, b._order);
                    now[key] = (a, b);
                    bool first = !_contacts.ContainsKey(key);
                    if (a.isTrigger || b.isTrigger)
                    {
                        Pair(a, b, first ? "OnTriggerEnter2D" : "OnTriggerStay2D", false);
                    }
                    else
                    {
                        Pair(a, b, first ? "OnCollisionEnter2D" : "OnCollisionStay2D", true);
                    }
                }
            }
            foreach (KeyValuePair<(int, int), (Collider2D, Collider2D)> gone in _contacts.Where(p => !now.ContainsKey(p.Key)).ToList())
            {
                (Collider2D a, Collider2D b) = gone.Value;
                // Only triggers get an exit message here, unlike Unity, which also sends
                // OnCollisionExit2D when two colliding boxes separate.
                if (a.isTrigger || b.isTrigger)
                    Pair(a, b, "OnTriggerExit2D", false);
            }
            _contacts = now;
        }

        static void Pair(Collider2D a, Collider2D b, string message, bool collision)
        {
            Send(a, b, message, collision);
            Send(b, a, message, collision);
        }

        // to the collider's GameObject, and to its Rigidbody2D's when that is another one
        static void Send(Collider2D to, Collider2D other, string message, bool collision)
        {
            object arg = other;
            if (collision)
                arg = new Collision2D { collider = other, gameObject = other.Body != null ? other.Body.gameObject : other.gameObject };
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.Body;
            if (body != null && !ReferenceEquals(body.gameObject, to.gameObject))
                targets.Add(body.gameObject);
            foreach (GameObject target in targets.Where(t => t.InScene && t.activeInHierarchy))
            {
                foreach (Component c in target._components.ToArray())
                    Engine.Call(c, message, arg);
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector2 near = new Vector2(Mathf.Clamp(point.x, c.Min.x, c.Max.x), Mathf.Clamp(point.y, c.Min.y, c.Max.y));
                return (near - point).magnitude <= radius;
            }).ToArray();
        }

        // the nearest hit; a ray that starts inside a box hits it at once
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                double near = 0, far = distance;
                bool miss = false;
                foreach ((float o, float v, float min, float max) in new[] { (origin.x, d.x, c.Min.x, c.Max.x), (origin.y, d.y, c.Min.y, c.Max.y) })
                {
                    if (v == 0)
                    {
                        miss |= o < min || o > max;
                        continue;
                    }
                    double t1 = (min - o) / v, t2 = (max - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!miss && near <= far && near < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = (float)near };
            }
            return hit;
        }
    }
}
