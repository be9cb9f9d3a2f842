// Stand-in for Unity's 2D physics, plain: bodies fall under gravity and rest on top of static
// (body-less, non-trigger) colliders; colliders of different bodies that begin to overlap get
// OnTriggerEnter2D or OnCollisionEnter2D; Linecast tests a segment against boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        /// <summary>A force over one fixed step, on mass 1.</summary>
        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity = velocity + force * Engine.FixedStep;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                var scaled = new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0);
                // Rotation is not applied here: the box stays axis-aligned at the scaled size,
                // while Unity's bounds enclose the rotated box.
                return new Bounds(transform.position + Vector3.Scale(s, offset), scaled);
            }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public override Bounds bounds
        {
            get
            {
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (Vector2 p in points)
                {
                    x0 = System.Math.Min(x0, p.x); x1 = System.Math.Max(x1, p.x);
                    y0 = System.Math.Min(y0, p.y); y1 = System.Math.Max(y1, p.y);
                }
                // Points and offset are not scaled by the transform in this stub, unlike Unity,
                // where an edge collider follows its object's scale.
                Vector3 c = transform.position + (Vector3)(offset + new Vector2((x0 + x1) / 2, (y0 + y1) / 2));
                return new Bounds(c, new Vector3(x1 - x0, y1 - y0, 0));
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); }

        /// <summary>
        /// Returns the first enabled collider in component order whose box the segment crosses, not
        /// the nearest hit as Unity does, and fills in no point or distance.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            foreach (Collider2D c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && SegmentHits(start, end, c.bounds))
                    return new RaycastHit2D { collider = c };
            return new RaycastHit2D();
        }

        private static bool SegmentHits(Vector2 a, Vector2 b, Bounds box)
        {
            float t0 = 0, t1 = 1;
            float[] p = { a.x, a.y }, d = { b.x - a.x, b.y - a.y }, lo = { box.min.x, box.min.y }, hi = { box.max.x, box.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0) { if (p[i] < lo[i] || p[i] > hi[i]) return false; continue; }
                float u = (lo[i] - p[i]) / d[i], v = (hi[i] - p[i]) / d[i];
                if (u > v) { float w = u; u = v; v = w; }
                t0 = System.Math.Max(t0, u); t1 = System.Math.Min(t1, v);
                if (t0 > t1) return false;
            }
            return true;
        }

        private static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Engine.ActiveComponents())
                if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        /// <summary>One fixed step: move the bodies, rest them on static ground, then send the
        /// enter messages for pairs that began to overlap.</summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            var statics = colliders.FindAll(c => !c.isTrigger && c.attachedRigidbody == null);
            foreach (Component comp in Engine.ActiveComponents())
            {
                if (!(comp is Rigidbody2D body)) continue;
                if (!body.isKinematic) body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                var own = body.GetComponent<Collider2D>();
                float before = own != null ? own.bounds.min.y : 0;
                float beforeMid = own != null ? own.bounds.center.y : 0;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                if (own == null || body.isKinematic) continue;
                Bounds now = own.bounds;
                // Bodies are only lifted onto the tops of static colliders; sides, undersides and
                // contacts between bodies are not resolved, unlike Unity's solver.
                foreach (Collider2D ground in statics)
                {
                    Bounds g = ground.bounds;
                    if (now.max.x <= g.min.x || now.min.x >= g.max.x) continue;
                    if ((before >= g.max.y - 0.001f || beforeMid >= g.max.y) && now.min.y < g.max.y)
                    {
                        body.transform.position = body.transform.position + new Vector3(0, g.max.y - now.min.y);
                        if (body.velocity.y < 0) body.velocity = new Vector2(body.velocity.x, 0);
                        now = own.bounds;
                    }
                }
            }

            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            var boxes = colliders.ConvertAll(c => c.bounds);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] == bodies[j] || !boxes[i].Intersects(boxes[j])) continue;
                    var pair = (colliders[i], colliders[j]);
                    overlapping.Add(pair);
                    if (!touching.Contains(pair)) Enter(colliders[i], colliders[j]);
                }
            touching = overlapping;
        }

        /// <summary>
        /// Only enter messages exist here; Unity also sends Stay and Exit messages.
        /// </summary>
        private static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
