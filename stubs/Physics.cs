// Plain stand-in for the Unity engine: 2D physics queries (BoxCollider2D and Physics2D.Raycast).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>Whether the point is in this collider's world box.</summary>
        internal virtual bool Cast(Vector2 point) => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>Axis-aligned world box: centred on the transform, the size times lossyScale.</summary>
        internal override bool Cast(Vector2 point)
        {
            Vector2 c = transform.TransformPoint(Vector3.zero);
            var s = transform.lossyScale;
            var half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
            Vector2 min = c - half, max = c + half;
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The enabled collider of an active object on the mask's layers at the origin (the callers cast with a
        /// zero direction: a point test); of several, the one later in hierarchy order (drawn on top).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            foreach (var go in Engine.SceneObjects())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    Visit(go, origin, layerMask, ref best);
                }
            }

            return best;
        }

        private static void Visit(GameObject go, Vector2 origin, int mask, ref RaycastHit2D best)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }

            if ((mask & (1 << go.layer)) != 0)
            {
                foreach (var c in go.m_Components)
                {
                    if (c is Collider2D col && col.enabled && !col.m_Destroyed && col.Cast(origin))
                    {
                        best = new RaycastHit2D { collider = col };
                    }
                }
            }

            foreach (var child in go.m_Transform.m_Children)
            {
                Visit(child.m_GameObject, origin, mask, ref best);
            }
        }
    }
}
