// Stand-in for Unity's API, written for this project; not Unity's code. Plain 2D physics:
// bodies move by MovePosition or velocity, colliders are axis-aligned boxes, overlaps send
// trigger and collision messages, and rays hit the nearest solid collider.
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

        internal void Move(float dt)
        {
            Vector3 p = transform.position;
            Vector2 to = target ?? (Vector2)p + velocity * dt;
            target = null;
            transform.position = new Vector3(to.x, to.y, p.z);
            velocity *= 1f / (1f + dt * drag);
        }
    }

    public class Collider2D : Behaviour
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

        internal virtual Vector2 Extents => Vector2.zero;

        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 centre = transform.TransformPoint(offset);
            Vector2 e = Extents;
            return (centre - e, centre + e);
        }

        internal bool live => enabled && !destroyed && gameObject.live && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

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

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var (amin, amax) = a.Bounds();
            var (bmin, bmax) = b.Bounds();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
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
            foreach (var c in Colliders().Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = c.Bounds();
                float near = 0f, far = distance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && (best.collider == null || near < best.distance))
                    best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
