// Stand-in for Unity's API, written for this project; not Unity's code. Plain 2D physics:
// bodies move by MovePosition or velocity, boxes turn and scale with their objects, circles are
// round, overlaps send trigger and collision messages, and rays hit the nearest solid collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        [NonSerialized] Vector2? target;

        /// <summary>Applied at the next fixed step.</summary>
        public void MovePosition(Vector2 position) => target = position;

        /// <summary>
        /// Velocity changes only through drag in this stub. There is no gravity and no collision
        /// response, unlike a dynamic Unity Rigidbody2D, which falls under Physics2D.gravity and is
        /// stopped by solid colliders.
        /// </summary>
        internal void Move(float dt)
        {
            Vector3 p = transform.position;
            Vector2 to = target ?? (Vector2)p + velocity * dt;
            target = null;
            transform.position = new Vector3(to.x, to.y, p.z);
            velocity *= 1f / (1f + dt * drag);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal Vector2 centre => transform.TransformPoint(offset);

        /// <summary>The point of the shape nearest to a point (the point itself when inside).</summary>
        internal abstract Vector2 Nearest(Vector2 point);

        /// <summary>How far along a unit direction the ray enters the shape (0 from inside), or null.</summary>
        internal abstract float? Hit(Vector2 origin, Vector2 direction);

        internal bool live => enabled && !destroyed && gameObject.live && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>The box in the world: its two axes turned by the object's rotation, and its half sizes along them.</summary>
        internal (Vector2 u, Vector2 v, Vector2 half) Axes()
        {
            Vector3 s = transform.lossyScale;
            Quaternion r = transform.rotation;
            return (r * Vector3.right, r * new Vector3(0f, 1f, 0f), new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f);
        }

        /// <summary>Half the box's length across a unit axis.</summary>
        internal float Reach(Vector2 axis)
        {
            var (u, v, half) = Axes();
            return Math.Abs(Physics2D.Dot(u, axis)) * half.x + Math.Abs(Physics2D.Dot(v, axis)) * half.y;
        }

        internal override Vector2 Nearest(Vector2 point)
        {
            var (u, v, half) = Axes();
            Vector2 d = point - centre;
            return centre + u * Math.Clamp(Physics2D.Dot(d, u), -half.x, half.x) + v * Math.Clamp(Physics2D.Dot(d, v), -half.y, half.y);
        }

        internal override float? Hit(Vector2 origin, Vector2 direction)
        {
            var (u, v, half) = Axes();
            Vector2 o = origin - centre;
            float near = 0f, far = float.MaxValue;
            bool hit = Slab(Physics2D.Dot(o, u), Physics2D.Dot(direction, u), half.x, ref near, ref far)
                && Slab(Physics2D.Dot(o, v), Physics2D.Dot(direction, v), half.y, ref near, ref far);
            return hit ? near : null;
        }

        static bool Slab(float o, float d, float half, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f) return o >= -half && o <= half;
            float t1 = (-half - o) / d, t2 = (half - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 Nearest(Vector2 point)
        {
            Vector2 d = point - centre;
            return d.magnitude <= worldRadius ? point : centre + d.normalized * worldRadius;
        }

        internal override float? Hit(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - centre;
            float b = Physics2D.Dot(m, direction), c = Physics2D.Dot(m, m) - worldRadius * worldRadius;
            if (c <= 0f) return 0f;
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return null;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    /// <summary>
    /// Only the other collider is carried here. Unity's Collision2D also reports contact points,
    /// relative velocity and the receiving collider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        /// <summary>
        /// The layer names are fixed in this stub, whereas Unity takes them from the project's
        /// layer settings.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "Enemy" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Host.objects.Where(g => g.live && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.live).ToList();

        internal static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        /// <summary>Two boxes by their separating axes; a circle by the other shape's point nearest to its centre.</summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D p && b is BoxCollider2D q)
            {
                var (pu, pv, _) = p.Axes();
                var (qu, qv, _) = q.Axes();
                Vector2 d = q.centre - p.centre;
                return new[] { pu, pv, qu, qv }.All(axis => Math.Abs(Dot(d, axis)) <= p.Reach(axis) + q.Reach(axis));
            }
            var circle = a as CircleCollider2D ?? (CircleCollider2D)b;
            Collider2D other = circle == a ? b : a;
            return (other.Nearest(circle.centre) - circle.centre).magnitude <= circle.worldRadius;
        }

        /// <summary>Moves the bodies, then sends Enter, Stay and Exit for the overlapping pairs.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Host.objects.ToList().Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                body.Move(dt);
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    var pair = contacts.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    Send(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
                }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit2D");
            contacts = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.gameObject.destroyed) continue;
                if (trigger) Host.SendAll(self.gameObject, "OnTrigger" + phase, other);
                else Host.SendAll(self.gameObject, "OnCollision" + phase, new Collision2D { collider = other });
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D();
            // Triggers are always skipped here. Unity's raycasts also hit triggers while
            // Physics2D.queriesHitTriggers is on, as it is by default.
            foreach (var c in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
                if (c.Hit(origin, d) is float near && near <= distance && (best.collider == null || near < best.distance))
                    best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
            return best;
        }
    }
}
