// Stand-in for Unity (not Unity's code): plain 2D physics. Bodies move by their velocity each fixed step (no
// gravity, no collision response); overlapping box colliders send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public Vector2 position => transform.position;
        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0; } }
        }
        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal virtual (Vector2 min, Vector2 max) Box => (transform.position, transform.position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        /// <summary>
        /// The box is axis-aligned and ignores the transform's rotation; Unity's BoxCollider2D
        /// turns with its transform.
        /// </summary>
        internal override (Vector2 min, Vector2 max) Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 c = transform.position;
                Vector2 half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
                return (c - half, c + half);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<T> Live<T>() where T : Component =>
            Engine.Live().SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Live<Collider2D>().Where(c =>
        {
            var (min, max) = c.Box;
            float dx = Math.Max(Math.Max(min.x - point.x, 0), point.x - max.x);
            float dy = Math.Max(Math.Max(min.y - point.y, 0), point.y - max.y);
            return dx * dx + dy * dy <= radius * radius;
        }).ToArray();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Live<Rigidbody2D>().Where(r => r.bodyType != RigidbodyType2D.Static))
            {
                rb.transform.position += (Vector3)(rb.velocity * dt);
                rb.transform.rotation = Quaternion.Euler(0, 0, rb.angularVelocity * dt) * rb.transform.rotation;
            }
            List<Collider2D> all = Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || a.attachedRigidbody is Rigidbody2D r && r == b.attachedRigidbody) continue;
                    var (amin, amax) = a.Box;
                    var (bmin, bmax) = b.Box;
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            // Only Enter and Exit messages are sent; Unity also sends OnTriggerStay2D and
            // OnCollisionStay2D each step while a contact lasts.
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList()) Tell(a, b, "Enter");
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Tell(a, b, "Exit");
            contacts = now;
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + phase + "2D", b);
                Engine.Send(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b });
                Engine.Send(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a });
            }
        }
    }
}
