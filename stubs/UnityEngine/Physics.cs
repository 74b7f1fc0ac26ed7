// Part of the Unity engine stand-in: Physics queries (rays against the world bounds of colliders), trigger events and RaycastHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        /// <summary>
        /// This stub stores the surface normal but exposes no public property for it, unlike
        /// Unity's RaycastHit, which offers it as normal.
        /// </summary>
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get => m_Point; set => m_Point = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public Collider collider => m_Collider;
        /// <summary>
        /// Unlike Unity, where this gives the transform of the Rigidbody the hit collider is
        /// attached to when there is one, this stub always gives the collider's own transform.
        /// </summary>
        public Transform transform => Object.IsNull(m_Collider) ? null : m_Collider.transform;
    }

    /// <summary>
    /// Plain physics: no simulation but trigger events (world bounds overlap); ray queries test each enabled collider on an active scene object in the layer
    /// mask against its axis-aligned world bounds. A ray that starts inside a box does not hit it (as in Unity).
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool raycastsHitTriggers { get; set; } = true;

        // ---- Raycast ----

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(new Ray(origin, direction), out _, distance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => Raycast(new Ray(origin, direction), out _, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) => Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float distance) => Raycast(ray, out _, distance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out _, distance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit h in Cast(ray, distance, layerMask))
            {
                if (!found || h.m_Distance < hitInfo.m_Distance) hitInfo = h;
                found = true;
            }
            return found;
        }

        // ---- RaycastAll ----

        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float distance) => RaycastAll(ray, distance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) => Cast(ray, distance, layerMask).ToArray();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) => RaycastAll(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) => RaycastAll(new Ray(origin, direction), distance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) => RaycastAll(new Ray(origin, direction), distance, layerMask);

        // ---- Linecast ----

        public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _, DefaultRaycastLayers);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Linecast(start, end, out hitInfo, DefaultRaycastLayers);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            float len = d.magnitude;
            if (len < 1E-12f) { hitInfo = default(RaycastHit); return false; }
            return Raycast(new Ray(start, d), out hitInfo, len, layerMask);
        }

        // ---- triggers ----

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// After each fixed step: a trigger and another collider whose world bounds overlap, one of them on a Rigidbody
        /// that detects collisions, send OnTriggerEnter(other) to both objects when they begin to overlap and
        /// OnTriggerExit(other) when they stop.
        /// </summary>
        internal static void SimulateTriggers()
        {
            var all = new List<Collider>();
            foreach (GameObject go in PlayerLoop.LiveGameObjects())
                if (!go.m_IsAsset && !go.m_Destroying && go.activeInHierarchy)
                    foreach (Component comp in go.m_Components)
                        if (comp is Collider c && !Object.IsNull(c) && c.enabled) all.Add(c);
            var now = new HashSet<(Collider, Collider)>();
            // Unlike Unity, this stub sends no OnTriggerStay while a pair keeps overlapping, and
            // no OnCollision messages for colliders that are not triggers; it also tests overlap
            // with axis-aligned world bounds rather than the colliders' real shapes.
            foreach (Collider t in all)
                if (t.isTrigger)
                    foreach (Collider o in all)
                        if (t.gameObject != o.gameObject && !now.Contains((o, t)) && (Moves(t) || Moves(o))
                            && t.GetWorldBounds().Intersects(o.GetWorldBounds())) now.Add((t, o));
            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            foreach (var p in now) if (!before.Contains(p)) SendTrigger(p, "OnTriggerEnter");
            // As in Unity, a collider disabled, deactivated or destroyed while inside sends no exit.
            foreach (var p in before) if (!now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)) SendTrigger(p, "OnTriggerExit");
        }

        static bool Moves(Collider c)
        {
            Rigidbody rb = c.attachedRigidbody;
            return rb != null && rb.detectCollisions;
        }

        static void SendTrigger((Collider, Collider) p, string message)
        {
            Messages.SendToObject(p.Item1.gameObject, message, p.Item2);
            Messages.SendToObject(p.Item2.gameObject, message, p.Item1);
        }

        // ---- the test ----

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1E-12f) return hits;
            foreach (GameObject go in PlayerLoop.LiveGameObjects())
            {
                if (go.m_Destroying || !go.activeInHierarchy) continue;
                if ((layerMask & (1 << go.layer)) == 0) continue;
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    if (!(go.m_Components[i] is Collider c) || Object.IsNull(c) || !c.enabled) continue;
                    if (c.isTrigger && !raycastsHitTriggers) continue;
                    // Unlike Unity, which tests each collider's actual shape, this stub tests its
                    // axis-aligned world box, so a sphere, capsule, mesh or rotated box is hit
                    // wherever its enclosing box is.
                    Bounds b = c.GetWorldBounds();
                    if (!b.IntersectRay(ray, out float dist) || dist < 0f || dist > maxDistance) continue;
                    hits.Add(MakeHit(c, b, ray, dist));
                }
            }
            return hits;
        }

        internal static RaycastHit MakeHit(Collider c, Bounds b, Ray ray, float dist)
        {
            Vector3 p = ray.GetPoint(dist);
            return new RaycastHit { m_Point = p, m_Distance = dist, m_Collider = c, m_Normal = FaceNormal(b, p) };
        }

        /// <summary>The outward normal of the box face nearest to a point on its surface.</summary>
        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 lo = b.min, hi = b.max;
            float best = float.PositiveInfinity;
            Vector3 n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float dLo = Math.Abs(p[i] - lo[i]), dHi = Math.Abs(p[i] - hi[i]);
                if (dLo < best) { best = dLo; n = Vector3.zero; n[i] = -1f; }
                if (dHi < best) { best = dHi; n = Vector3.zero; n[i] = 1f; }
            }
            return n;
        }
    }
}
