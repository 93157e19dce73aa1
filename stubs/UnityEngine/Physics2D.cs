// Stand-in for Unity's 2D physics queries: Collider2D, BoxCollider2D (box = transform.position ± size/2),
// Physics2D.Raycast as a point test, OverlapCollider, ContactFilter2D, RaycastHit2D, Collision2D, and the trigger messages of
// overlapping boxes. No simulation runs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Rect box => new Rect((Vector2)transform.position, Vector2.zero);

        internal bool live => !destroyed && isActiveAndEnabled;

        /// <summary>The area two boxes share; 0 when they do not overlap.</summary>
        internal static float OverlapArea(Rect me, Rect o)
        {
            float w = Mathf.Min(me.x + me.width, o.x + o.width) - System.Math.Max(me.x, o.x);
            float h = Mathf.Min(me.y + me.height, o.y + o.height) - System.Math.Max(me.y, o.y);
            return w > 0 && h > 0 ? w * h : 0;
        }

        /// <summary>Fills results with the other enabled colliders on active objects whose boxes overlap this one, the largest
        /// overlap first (ties: the one created last). Returns the count.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var hits = new List<(Collider2D c, float area)>();
            foreach (Collider2D c in Physics2D.All())
            {
                if (c == this) continue;
                float area = OverlapArea(box, c.box);
                if (area > 0) hits.Add((c, area));
            }
            hits.Reverse();
            int n = 0;
            foreach (var hit in hits.OrderByDescending(x => x.area))
            {
                if (n >= results.Length) break;
                results[n++] = hit.c;
            }
            return n;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Rect box => new Rect((Vector2)transform.position - size / 2, size);
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D { }

    public static class Physics2D
    {
        internal static readonly List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>Once a frame: OnTriggerEnter2D when two live boxes start to overlap, OnTriggerExit2D when they stop
        /// (or one is disabled or destroyed), to the scripts on both objects.</summary>
        internal static void SendTriggers()
        {
            var boxes = All().OfType<BoxCollider2D>().ToList();
            var now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Collider2D.OverlapArea(boxes[i].box, boxes[j].box) > 0) now.Add((boxes[i], boxes[j]));
            bool In(List<(Collider2D a, Collider2D b)> list, (Collider2D a, Collider2D b) x) => list.Exists(y => ReferenceEquals(y.a, x.a) && ReferenceEquals(y.b, x.b));
            var ended = touching.Where(x => !In(now, x)).ToList();
            var started = now.Where(x => !In(touching, x)).ToList();
            touching.Clear();
            touching.AddRange(now);
            foreach (var (a, b) in ended) Trigger("OnTriggerExit2D", a, b);
            foreach (var (a, b) in started) Trigger("OnTriggerEnter2D", a, b);
        }

        static void Trigger(string message, Collider2D a, Collider2D b)
        {
            if (!a.gameObject.destroyed) EngineHost.Send(a.gameObject, message, b);
            if (!b.gameObject.destroyed) EngineHost.Send(b.gameObject, message, a);
        }

        internal static IEnumerable<Collider2D> All()
        {
            foreach (Component c in EngineHost.components.ToArray())
                if (c is Collider2D col && col.live) yield return col;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);

        /// <summary>A point test at origin (the callers cast with a zero direction): the topmost collider, i.e. the one created last,
        /// whose box contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            foreach (Collider2D c in All())
            {
                Rect b = c.box;
                if (origin.x >= b.x && origin.x <= b.x + b.width && origin.y >= b.y && origin.y <= b.y + b.height) hit.collider = c;
            }
            return hit;
        }
    }
}
