// Stand-in for Unity's 2D physics, kept plain: rays against edge and box colliders; Dynamic bodies that fall
// under gravity, take impulses and stop where they touch a collider with no Dynamic body (no bounce, no
// push-out); OnCollisionEnter2D when a collider of a Dynamic body starts to touch another one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static,
    }

    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;

        /// <summary>A body of mass 1: an impulse adds to its velocity, a force over this frame's time.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual float Radius => 0f;
        internal virtual bool Closed => false;

        /// <summary>The outline in world space: a polygon when Closed, else a line through the points.</summary>
        internal abstract Vector2[] Points();

        /// <summary>The nearest Rigidbody2D on this object or above it.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool IsDynamic => attachedRigidbody?.bodyType == RigidbodyType2D.Dynamic;

        protected Vector2 World(float x, float y) => transform.TransformPoint(offset + new Vector2(x, y));
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Vector2[] Points() => Array.ConvertAll(points, p => World(p.x, p.y));
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Closed => true;

        internal override Vector2[] Points()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return new[] { World(-x, -y), World(x, -y), World(x, y), World(-x, y) };
        }
    }

    /// <summary>Upright: a line with a radius of half the width.</summary>
    public sealed class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);

        internal override float Radius => size.x / 2f * transform.lossyScaleX;

        internal override Vector2[] Points()
        {
            float h = Math.Max(0f, size.y / 2f - size.x / 2f);
            return new[] { World(0f, -h), World(0f, h) };
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public sealed class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Collider2D collider;

        public Transform transform => collider != null ? collider.transform : null;

        /// <summary>False where nothing was hit.</summary>
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Skin = 0.02f;
        static readonly Vector2 s_Gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();


        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                s_IgnoredLayers.Add(key);
            }
            else
            {
                s_IgnoredLayers.Remove(key);
            }
        }

        static bool Collide(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return !s_IgnoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
        }

        internal static void Reset() => s_Touching.Clear();

        /// <summary>The nearest hit on an enabled edge or box collider of an active object on a layer in the mask.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            if (dir == Vector2.zero)
            {
                return hit;
            }
            float best = distance;
            foreach (var collider in Engine.Live<Collider2D>())
            {
                // Capsule colliders, the only ones here with a Radius, are skipped, so a ray
                // passes through them; Unity's Raycast hits capsule colliders too.
                if (!collider.enabled || collider.Radius > 0f || (layerMask & 1 << collider.gameObject.layer) == 0)
                {
                    continue;
                }
                var points = collider.Points();
                int count = collider.Closed ? points.Length : points.Length - 1;
                // A ray that starts inside a box hits the edge it leaves through. For a 1 by 1 box
                // at the origin and a ray from (0, 0) going right, the hit is at (0.5, 0) with
                // distance 0.5. Unity has queriesStartInColliders on by default, so it reports a
                // hit at the origin with distance 0 instead.
                for (int i = 0; i < count; i++)
                {
                    Vector2 a = points[i], b = points[(i + 1) % points.Length];
                    if (RaySegment(origin, dir, a, b, out float t) && t <= best)
                    {
                        best = t;
                        var edge = (b - a).normalized;
                        var normal = new Vector2(-edge.y, edge.x);
                        hit = new RaycastHit2D
                        {
                            point = origin + dir * t,
                            normal = Vector2.Dot(normal, dir) > 0f ? -normal : normal,
                            distance = t,
                            collider = collider,
                        };
                    }
                }
            }
            return hit;
        }

        /// <summary>One step, after FixedUpdate: Dynamic bodies move, then the contacts that began are reported.</summary>
        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            foreach (var collider in Engine.Live<Collider2D>())
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
            foreach (var body in Engine.Live<Rigidbody2D>())
            {
                // Only Dynamic bodies move here. A Kinematic body stays put even with a velocity
                // set, while Unity moves Kinematic bodies by their velocity.
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    Move(body, colliders, dt);
                }
            }
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D a, Collider2D b, Vector2 point)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.IsDynamic || (b.IsDynamic && j <= i) || a.gameObject == b.gameObject || !Collide(a, b))
                    {
                        continue;
                    }
                    if (Distance(a, b, out var point) <= Skin)
                    {
                        touching.Add((a, b));
                        if (!s_Touching.Contains((a, b)))
                        {
                            began.Add((a, b, point));
                        }
                    }
                }
            }
            // The set is swapped without any messages for pairs that stopped touching or are still
            // touching. Unity also sends OnCollisionStay2D and OnCollisionExit2D, but this stub
            // only sends OnCollisionEnter2D.
            s_Touching = touching;
            foreach (var (a, b, point) in began)
            {
                var contacts = new[] { new ContactPoint2D { point = point } };
                Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b, contacts = contacts });
                Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a, contacts = contacts });
            }
        }

        /// <summary>Gravity and velocity in small steps; a step that closes in on a collider with no Dynamic body ends the motion.</summary>
        static void Move(Rigidbody2D body, List<Collider2D> colliders, float dt)
        {
            // The body never rotates, however it lands. In Unity, contacts can spin a Dynamic body
            // unless its rotation is frozen.
            body.velocity += s_Gravity * dt;
            var own = colliders.FindAll(c => c.attachedRigidbody == body);
            // Other Dynamic bodies are not among the colliders a body stops against, so two
            // Dynamic bodies pass through each other. Their touching is still reported by Step. In
            // Unity they collide.
            var others = colliders.FindAll(c => !c.IsDynamic && own.TrueForAll(o => o.gameObject != c.gameObject));
            var step = body.velocity * dt;
            int count = Math.Min(400, Math.Max(1, (int)Math.Ceiling(step.magnitude / (Skin / 2f))));
            var before = Gaps(own, others);
            for (int i = 0; i < count; i++)
            {
                var from = body.transform.position;
                body.transform.position = from + (Vector3)(step / count);
                var after = Gaps(own, others);
                for (int k = 0; k < others.Count; k++)
                {
                    if (after[k] <= Skin && after[k] < before[k])
                    {
                        if (after[k] <= 0f)
                        {
                            body.transform.position = from;
                        }
                        // The whole velocity is cleared, including the part along the surface. A
                        // body that lands on a floor while moving sideways stops dead. Unity
                        // removes only the part going into the surface and lets the body slide,
                        // subject to friction.
                        body.velocity = Vector2.zero;
                        return;
                    }
                }
                before = after;
            }
        }

        static float[] Gaps(List<Collider2D> own, List<Collider2D> others)
        {
            var gaps = new float[others.Count];
            for (int k = 0; k < others.Count; k++)
            {
                gaps[k] = float.MaxValue;
                foreach (var collider in own)
                {
                    if (Collide(collider, others[k]))
                    {
                        gaps[k] = Math.Min(gaps[k], Distance(collider, others[k], out _));
                    }
                }
            }
            return gaps;
        }

        /// <summary>The gap between two colliders (0 where they overlap) and the point of b's outline nearest to a.</summary>
        static float Distance(Collider2D a, Collider2D b, out Vector2 point)
        {
            Vector2[] pa = a.Points(), pb = b.Points();
            float best = float.MaxValue;
            Vector2 ca = pa[0], cb = pb[0];
            int na = a.Closed ? pa.Length : pa.Length - 1, nb = b.Closed ? pb.Length : pb.Length - 1;
            for (int i = 0; i < na; i++)
            {
                for (int j = 0; j < nb; j++)
                {
                    float d = SegmentDistance(pa[i], pa[(i + 1) % pa.Length], pb[j], pb[(j + 1) % pb.Length], out var p, out var q);
                    if (d < best)
                    {
                        best = d;
                        ca = p;
                        cb = q;
                    }
                }
            }
            bool bInsideA = a.Closed && Inside(pa, pb[0]);
            if (bInsideA || b.Closed && Inside(pb, pa[0]))
            {
                best = 0f;
                ca = cb = bInsideA ? pb[0] : pa[0];
            }
            point = cb - (cb - ca).normalized * b.Radius;
            return Math.Max(0f, best - a.Radius - b.Radius);
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static bool RaySegment(Vector2 origin, Vector2 dir, Vector2 a, Vector2 b, out float t)
        {
            var edge = b - a;
            float denominator = Cross(dir, edge);
            t = 0f;
            if (Math.Abs(denominator) < 1e-9f)
            {
                return false;
            }
            var toA = a - origin;
            t = Cross(toA, edge) / denominator;
            float s = Cross(toA, dir) / denominator;
            return t >= 0f && s >= 0f && s <= 1f;
        }

        static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 p, out Vector2 q)
        {
            Vector2 r = b - a, s = d - c, ac = c - a;
            float denominator = Cross(r, s);
            if (Math.Abs(denominator) > 1e-9f)
            {
                float t = Cross(ac, s) / denominator, u = Cross(ac, r) / denominator;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f)
                {
                    p = q = a + r * t;
                    return 0f;
                }
            }
            var candidates = new[]
            {
                (Closest(c, a, b), c), (Closest(d, a, b), d), (a, Closest(a, c, d)), (b, Closest(b, c, d)),
            };
            float best = float.MaxValue;
            p = q = a;
            foreach (var (x, y) in candidates)
            {
                float distance = (x - y).magnitude;
                if (distance < best)
                {
                    best = distance;
                    p = x;
                    q = y;
                }
            }
            return best;
        }

        static Vector2 Closest(Vector2 x, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            float lengthSquared = Vector2.Dot(ab, ab);
            return lengthSquared < 1e-12f ? a : a + ab * Math.Clamp(Vector2.Dot(x - a, ab) / lengthSquared, 0f, 1f);
        }

        static bool Inside(Vector2[] polygon, Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if ((polygon[i].y > point.y) != (polygon[j].y > point.y) &&
                    point.x < (polygon[j].x - polygon[i].x) * (point.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
