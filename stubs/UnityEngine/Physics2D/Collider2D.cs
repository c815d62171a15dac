// Stand-in for UnityEngine.Collider2D, CircleCollider2D and BoxCollider2D (Unity engine, not rebuilt here).
// Shapes are axis-aligned: offset, radius and size are scaled by the transform's lossy scale; rotation is ignored.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        [NonSerialized] int _id;
        static int _nextId;
        internal int Id => _id != 0 ? _id : _id = ++_nextId;

        internal bool InMask(int mask) => ((1 << gameObject.layer) & mask) != 0;

        internal Vector2 Scale
        {
            get
            {
                var s = Vector3.one;
                for (var t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal Vector2 Center
        {
            get
            {
                var s = Scale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        /// <summary>Distance from a point to the shape, 0 inside it.</summary>
        internal abstract float DistanceTo(Vector2 p);

        /// <summary>Entry distance of the ray o + d·t (d normalized) into the shape, 0 if o is inside, null if missed.</summary>
        internal abstract float? RayEnter(Vector2 o, Vector2 d, out Vector2 normal);

        internal bool Overlaps(Collider2D other) =>
            this is CircleCollider2D c ? other.DistanceTo(c.Center) <= c.WorldRadius
            : other is CircleCollider2D oc ? DistanceTo(oc.Center) <= oc.WorldRadius
            : BoxCollider2D.BoxesOverlap((BoxCollider2D)this, (BoxCollider2D)other);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get { var s = Scale; return radius * Math.Max(s.x, s.y); }
        }

        internal override float DistanceTo(Vector2 p) => Math.Max(0f, Vector2.Distance(p, Center) - WorldRadius);

        internal override float? RayEnter(Vector2 o, Vector2 d, out Vector2 normal)
        {
            var m = o - Center;
            var r = WorldRadius;
            var c = m.sqrMagnitude - r * r;
            normal = -d;
            if (c <= 0f) return 0f;
            var b = Vector2.Dot(m, d);
            var disc = b * b - c;
            if (b > 0f || disc < 0f) return null;
            var t = -b - MathF.Sqrt(disc);
            normal = (m + d * t).normalized;
            return t;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal Vector2 Half
        {
            get { var s = Scale; return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f); }
        }

        internal override float DistanceTo(Vector2 p)
        {
            var c = Center;
            var h = Half;
            var dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0f);
            var dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0f);
            return MathF.Sqrt(dx * dx + dy * dy);
        }

        internal static bool BoxesOverlap(BoxCollider2D a, BoxCollider2D b)
        {
            var d = a.Center - b.Center;
            var h = a.Half + b.Half;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        internal override float? RayEnter(Vector2 o, Vector2 d, out Vector2 normal)
        {
            normal = -d;
            if (DistanceTo(o) <= 0f) return 0f;
            var c = Center;
            var h = Half;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (var axis = 0; axis < 2; axis++)
            {
                var oa = axis == 0 ? o.x : o.y;
                var da = axis == 0 ? d.x : d.y;
                var lo = (axis == 0 ? c.x - h.x : c.y - h.y);
                var hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return null;
                    continue;
                }
                var t1 = (lo - oa) / da;
                var t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = axis == 0 ? new Vector2(-Math.Sign(da), 0f) : new Vector2(0f, -Math.Sign(da));
                }
                tMax = Math.Min(tMax, t2);
            }
            return tMin <= tMax && tMin >= 0f ? tMin : null;
        }
    }
}
