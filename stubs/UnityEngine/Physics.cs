// Stand-in for the Unity engine's Physics.Raycast, Ray and RaycastHit: collider boxes are their transform's position and scale.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        // Nearest enabled collider box the ray enters; a box holding the ray's origin does not count.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 o = ray.origin, d = ray.direction;
            float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z };
            float best = float.MaxValue;
            foreach (var c in EngineHost.comps)
            {
                if (!(c is Collider col) || !col.enabled || !col.gameObject.Running) continue;
                // The box ignores rotation, parent scale and the collider's own shape and size,
                // unlike Unity, which tests the real collider geometry.
                Vector3 p = col.transform.position, s = col.transform.localScale;
                float[] P = { p.x, p.y, p.z }, S = { s.x, s.y, s.z };
                float near = 0, far = float.MaxValue;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float h = Math.Max(Math.Abs(S[i]), 1e-3f) / 2, lo = P[i] - h - O[i], hi = P[i] + h - O[i];
                    if (lo > 0 || hi < 0) inside = false;
                    if (D[i] == 0) { if (lo > 0 || hi < 0) far = -1; continue; }
                    float t1 = lo / D[i], t2 = hi / D[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = col, point = o + d * near, distance = near };
            }
            return hitInfo.collider != null;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
