// Stand-in for the Unity engine (UnityEngine, 2D physics): colliders, contacts that the host delivers,
// ray and circle casts answered from the colliders' shapes, and bodies and joints that hold their values.
// No simulation. Written from what the scripts in src/ call; not Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>Local shape points (plus offset) in world space.</summary>
        internal Vector2[] World(params Vector2[] pts)
        {
            var w = new Vector2[pts.Length];
            for (int i = 0; i < pts.Length; i++) w[i] = transform.TransformPoint(pts[i] + offset);
            return w;
        }
        /// <summary>Fraction of the segment a→b where it first touches the shape (0 when a is inside), or -1.</summary>
        internal virtual float Cast(Vector2 a, Vector2 b) => -1;
        /// <summary>Whether the shape comes within r of the segment a→b.</summary>
        internal virtual bool Near(Vector2 a, Vector2 b, float r) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
        internal override float Cast(Vector2 a, Vector2 b)
        {
            Vector2 c = World(Vector2.zero)[0], d = b - a, f = a - c;
            float r = WorldRadius, A = d.sqrMagnitude, B = 2 * Physics2D.Dot(f, d), C = f.sqrMagnitude - r * r;
            if (C <= 0) return 0;
            float disc = B * B - 4 * A * C;
            if (A == 0 || disc < 0) return -1;
            float t = (-B - (float)Math.Sqrt(disc)) / (2 * A);
            return t >= 0 && t <= 1 ? t : -1;
        }
        internal override bool Near(Vector2 a, Vector2 b, float r) => Physics2D.SegPoint(a, b, World(Vector2.zero)[0]) <= r + WorldRadius;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override float Cast(Vector2 a, Vector2 b) => Physics2D.PathCast(World(points), true, a, b);
        internal override bool Near(Vector2 a, Vector2 b, float r) => Physics2D.PathNear(World(points), true, a, b, r);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override float Cast(Vector2 a, Vector2 b) => Physics2D.PathCast(World(points), false, a, b);
        internal override bool Near(Vector2 a, Vector2 b, float r) => Physics2D.PathNear(World(points), false, a, b, r);
    }

    /// <summary>What OnCollisionEnter2D gets: collider is the other object's.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>The host delivers a contact ("enter", "stay" or "exit") between two objects, using each
        /// one's first enabled Collider2D (its own, else its children's). If either is a trigger both get
        /// OnTrigger…2D with the other's collider, else OnCollision…2D with a Collision2D. False when either
        /// object is inactive or has no enabled collider.</summary>
        public static bool Contact(GameObject a, GameObject b, string phase)
        {
            string p = phase == "enter" ? "Enter" : phase == "stay" ? "Stay" : phase == "exit" ? "Exit" : null;
            if (p == null) throw new ArgumentException("phase is enter, stay or exit: " + phase);
            Collider2D ca = FirstCollider(a), cb = FirstCollider(b);
            if (ca == null || cb == null) return false;
            bool trigger = ca.isTrigger || cb.isTrigger;
            string msg = (trigger ? "OnTrigger" : "OnCollision") + p + "2D";
            Engine.Send(a, msg, trigger ? cb : (object)new Collision2D(cb));
            Engine.Send(b, msg, trigger ? ca : (object)new Collision2D(ca));
            return true;
        }

        static Collider2D FirstCollider(GameObject g)
        {
            if (g == null || !g.activeInHierarchy) return null;
            foreach (var c in g.GetComponents<Collider2D>()) if (c.enabled) return c;
            foreach (var c in g.GetComponentsInChildren<Collider2D>()) if (c.enabled) return c;
            return null;
        }

        /// <summary>The enabled colliders of active scene objects whose layer is in the mask.</summary>
        static List<Collider2D> Colliders(int layerMask)
        {
            var l = new List<Collider2D>();
            foreach (var g in Engine.objects)
                if (!g.destroyed && ((layerMask >> g.layer) & 1) != 0 && g.activeInHierarchy)
                    foreach (var c in g.GetComponents<Collider2D>()) if (c.enabled) l.Add(c);
            return l;
        }

        static Vector2 Unit(Vector2 v) => v.magnitude > 0 ? v / v.magnitude : Vector2.zero;

        /// <summary>The nearest collider that the segment origin→origin+direction*distance touches
        /// (one it starts inside is hit at distance 0); collider null when none.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var dir = Unit(direction);
            foreach (var c in Colliders(layerMask))
            {
                float t = c.Cast(origin, origin + dir * distance);
                if (t < 0 || (hit.collider != null && t * distance >= hit.distance)) continue;
                hit = new RaycastHit2D { collider = c, distance = t * distance, point = origin + dir * (t * distance) };
            }
            return hit;
        }

        /// <summary>Every masked collider that the circle touches along its path (distance 0: where it
        /// stands), in scene order.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var end = origin + Unit(direction) * distance;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
                if (c.Near(origin, end, radius)) hits.Add(new RaycastHit2D { collider = c });
            return hits.ToArray();
        }

        // ---- geometry ----
        internal static float Dot(Vector2 u, Vector2 v) => u.x * v.x + u.y * v.y;
        static float Cross(Vector2 u, Vector2 v) => u.x * v.y - u.y * v.x;

        internal static float SegPoint(Vector2 a, Vector2 b, Vector2 p)
        {
            var d = b - a;
            float t = d.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Dot(p - a, d) / d.sqrMagnitude);
            return (a + d * t - p).magnitude;
        }

        /// <summary>Fraction along a→b where it first meets segment c→d, or -1.</summary>
        static float SegSeg(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            const float eps = 1e-6f;
            Vector2 r = b - a, s = d - c, ac = c - a;
            if (r.sqrMagnitude == 0) return SegPoint(c, d, a) < 1e-5f ? 0 : -1;
            float den = Cross(r, s);
            if (Math.Abs(den) < eps)
            {
                if (Math.Abs(Cross(ac, r)) > eps * r.magnitude) return -1;
                float t0 = Dot(ac, r) / r.sqrMagnitude, t1 = Dot(d - a, r) / r.sqrMagnitude;
                float lo = Math.Min(t0, t1), hi = Math.Max(t0, t1);
                return hi < 0 || lo > 1 ? -1 : Math.Max(0, lo);
            }
            float t = Cross(ac, s) / den, u = Cross(ac, r) / den;
            return t >= -eps && t <= 1 + eps && u >= -eps && u <= 1 + eps ? Mathf.Clamp01(t) : -1;
        }

        static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool ins = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    ins = !ins;
            return ins;
        }

        static int Edges(Vector2[] pts, bool closed) => pts.Length < 2 ? 0 : closed && pts.Length > 2 ? pts.Length : pts.Length - 1;

        internal static float PathCast(Vector2[] pts, bool closed, Vector2 a, Vector2 b)
        {
            if (closed && pts.Length > 2 && Inside(pts, a)) return 0;
            float best = -1;
            for (int i = 0, n = Edges(pts, closed); i < n; i++)
            {
                float t = SegSeg(a, b, pts[i], pts[(i + 1) % pts.Length]);
                if (t >= 0 && (best < 0 || t < best)) best = t;
            }
            return best;
        }

        internal static bool PathNear(Vector2[] pts, bool closed, Vector2 a, Vector2 b, float r)
        {
            if (PathCast(pts, closed, a, b) >= 0) return true;
            for (int i = 0, n = Edges(pts, closed); i < n; i++)
            {
                Vector2 c = pts[i], d = pts[(i + 1) % pts.Length];
                if (Math.Min(Math.Min(SegPoint(a, b, c), SegPoint(a, b, d)), Math.Min(SegPoint(c, d, a), SegPoint(c, d, b))) <= r) return true;
            }
            return false;
        }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePosition = 3
    }

    /// <summary>Holds its values; nothing moves it. position is the object's.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class SpringJoint2D : Joint2D { }
}
