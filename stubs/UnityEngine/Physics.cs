// Stand-in for UnityEngine physics: LayerMask, the colliders, Rigidbody, RaycastHit and the Physics
// queries. Nothing is simulated (no forces, no contacts): Raycast / SphereCast / OverlapSphere answer
// from the enabled colliders on active objects at the moment of the call, on every layer (the scripts
// pass no layer mask).
// Shapes: a BoxCollider is the axis-aligned box that encloses it after its transform (position, scale
// and rotation, so a rotated box counts as its enclosing axis-aligned box). A SphereCast
// against a box treats the box grown by the radius on every side (square corners). A MeshCollider has
// no geometry here and is never hit. As in Unity, a ray or cast that starts inside a collider does not
// hit it, and triggers are hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layer names (its settings did not come with it)
        // take the next free numbers the first time they are asked for.
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i < 0 && names.Count < 32) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // Distance along the unit direction at which a sphere of the given radius (0 for a ray) moving
        // from origin first touches this collider; false when it starts inside or never touches.
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float t) { t = 0f; return false; }
        internal virtual bool Overlaps(Vector3 p, float radius) => false;
        internal virtual Vector3 ClosestPoint(Vector3 p) => p;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world box's corners, grown by pad on every side.
        void Box(float pad, out Vector3 lo, out Vector3 hi)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 ax = m.MultiplyVector(new Vector3(size.x * 0.5f, 0f, 0f));
            Vector3 ay = m.MultiplyVector(new Vector3(0f, size.y * 0.5f, 0f));
            Vector3 az = m.MultiplyVector(new Vector3(0f, 0f, size.z * 0.5f));
            Vector3 c = m.MultiplyPoint3x4(center), e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x) + pad,
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y) + pad,
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z) + pad);
            lo = c - e;
            hi = c + e;
        }

        internal override bool Cast(Vector3 o, Vector3 d, float radius, out float t)
        {
            Box(radius, out Vector3 lo, out Vector3 hi);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < los[i] || os[i] > his[i]) return false;
                    continue;
                }
                float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0f) return false;
            t = enter;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Box(0f, out Vector3 lo, out Vector3 hi);
            return new Vector3(Math.Clamp(p.x, lo.x, hi.x), Math.Clamp(p.y, lo.y, hi.y), Math.Clamp(p.z, lo.z, hi.z));
        }

        internal override bool Overlaps(Vector3 p, float radius) => (ClosestPoint(p) - p).sqrMagnitude <= radius * radius;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    public static class Physics
    {
        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) list.Add(c);
            return list;
        }

        // The nearest collider that a sphere of the radius (0: a ray) meets within maxDistance.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in Live())
            {
                if (!c.Cast(origin, d, radius, out float t) || t > maxDistance || hitInfo.collider != null && t >= hitInfo.distance) continue;
                Vector3 at = origin + d * t;
                hitInfo = new RaycastHit { collider = c, distance = t, point = radius > 0f ? c.ClosestPoint(at) : at };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(origin, 0f, direction, out hitInfo, maxDistance);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(origin, radius, direction, out hitInfo, maxDistance);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Live().FindAll(c => c.Overlaps(position, radius)).ToArray();
    }
}
