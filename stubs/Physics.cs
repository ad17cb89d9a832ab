// Plain stand-in for the Unity engine: 2D physics queries (BoxCollider2D and Physics2D.Raycast).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The distance along the ray to this collider's world box, or -1 when missed.</summary>
        internal virtual float Cast(Vector2 origin, Vector2 direction, float distance) => -1f;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>Axis-aligned world box: the offset through the transform, the size times lossyScale.</summary>
        internal override float Cast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            var half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
            Vector2 min = c - half, max = c + half;
            if (direction.sqrMagnitude < 1e-12f || distance <= 0f)
            {
                return origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y ? 0f : -1f;
            }

            var d = direction.normalized;
            float tMin = 0f, tMax = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(v) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return -1f;
                    }

                    continue;
                }

                float t1 = (lo - o) / v, t2 = (hi - o) / v;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                {
                    return -1f;
                }
            }

            return tMin;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>
        /// The nearest enabled collider of an active object on the mask's layers along the ray (a zero direction
        /// or distance tests the origin point); on a tie, the one later in hierarchy order (drawn on top).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            float bestDist = float.PositiveInfinity;
            foreach (var go in Engine.SceneObjects())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    Visit(go, origin, direction, distance, layerMask, ref best, ref bestDist);
                }
            }

            return best;
        }

        private static void Visit(GameObject go, Vector2 origin, Vector2 direction, float distance, int mask,
            ref RaycastHit2D best, ref float bestDist)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }

            if ((mask & (1 << go.layer)) != 0)
            {
                foreach (var c in go.m_Components)
                {
                    if (c is Collider2D col && col.enabled && !col.m_Destroyed)
                    {
                        var t = col.Cast(origin, direction, distance);
                        if (t >= 0f && t <= bestDist)
                        {
                            bestDist = t;
                            best = new RaycastHit2D { collider = col, distance = t, point = origin + direction.normalized * t };
                        }
                    }
                }
            }

            foreach (var child in go.m_Transform.m_Children)
            {
                Visit(child.m_GameObject, origin, direction, distance, mask, ref best, ref bestDist);
            }
        }
    }
}
