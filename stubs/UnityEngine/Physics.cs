// Stand-in for Unity's 2D physics (UnityEngine), not Unity itself: plain boxes, gravity, push-out,
// collision and trigger messages, run every 0.02 s of scaled time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        /// <summary>Mass 1, applied over one step.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        /// <summary>
        /// Box corners here ignore the transform's scale and rotation, while Unity scales and turns
        /// a BoxCollider2D with its transform.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + offset + size * -0.5f;
        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other object is carried here; Unity's Collision2D also gives the colliders,
        /// contact points and relative velocity.
        /// </summary>
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> inside = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Clear()
        {
            touching.Clear();
            inside.Clear();
        }

        static List<BoxCollider2D> Boxes() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled && !b.destroyed).ToList();

        /// <summary>The first enabled box on a layer of the mask that the circle touches, else null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // Only box colliders are searched here, while Unity's OverlapCircle finds colliders of
            // every shape.
            foreach (var b in Boxes())
            {
                if ((layerMask & (1 << b.gameObject.layer)) == 0)
                    continue;
                Vector2 min = b.min, max = b.max;
                float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius)
                    return b;
            }
            return null;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b, out float x, out float y)
        {
            x = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
            y = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
            return x > 0 && y > 0;
        }

        /// <summary>
        /// This stub sends only the enter messages, while Unity also sends OnCollisionStay2D,
        /// OnCollisionExit2D, OnTriggerStay2D and OnTriggerExit2D.
        /// </summary>
        internal static void Step()
        {
            var bodies = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>())
                .Where(r => r != null && !r.isKinematic).ToList();
            foreach (var r in bodies)
            {
                r.velocity.y -= 9.81f * r.gravityScale * 0.02f;
                r.transform.position += (Vector3)(r.velocity * 0.02f);
            }
            var boxes = Boxes();
            var touchingNow = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var hits = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (var r in bodies)
                foreach (var a in boxes.Where(a => a.gameObject == r.gameObject && !a.isTrigger))
                    foreach (var b in boxes.Where(b => b.gameObject != r.gameObject && !b.isTrigger))
                    {
                        if (!Overlap(a, b, out float x, out float y))
                            continue;
                        // Pushed out along the shallower axis, that velocity zeroed.
                        var t = a.transform.position;
                        if (x < y)
                        {
                            t.x += (a.min.x + a.max.x >= b.min.x + b.max.x ? x : -x);
                            r.velocity.x = 0;
                        }
                        else
                        {
                            t.y += (a.min.y + a.max.y >= b.min.y + b.max.y ? y : -y);
                            r.velocity.y = 0;
                        }
                        a.transform.position = t;
                        touchingNow.Add((a, b));
                        if (!touching.Contains((a, b)) && !touching.Contains((b, a)) && !touchingNow.Contains((b, a)))
                            hits.Add((a, b));
                    }
            touching = touchingNow;
            foreach (var (a, b) in hits)
            {
                Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            // Triggers: a trigger and a body's box that start to overlap.
            var insideNow = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var enters = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !Overlap(a, b, out _, out _))
                        continue;
                    insideNow.Add((a, b));
                    if (!inside.Contains((a, b)))
                        enters.Add((a, b));
                }
            inside = insideNow;
            foreach (var (a, b) in enters)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        static void Send(GameObject o, string message, object arg)
        {
            if (o.activeInHierarchy)
                foreach (var c in o.components.ToArray())
                    Engine.Call(c, message, arg);
        }
    }
}
