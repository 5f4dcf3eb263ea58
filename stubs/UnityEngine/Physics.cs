// Stand-in for the Unity engine (UnityEngine): Ray, RaycastHit, Physics and LayerMask. There is no physics simulation, but a
// raycast casts for real against the colliders of active objects (an enabled Collider on an object active in the hierarchy,
// whose layer is in the mask): box, sphere and capsule (height 2 along Y, Unity's default; only the radius is settable here)
// around the object's origin, and a mesh collider as the box of its mesh's bounds, each placed by the object's transform
// (position, rotation, scale). A ray that starts inside a shape does not hit it, as in Unity. Hits come nearest first,
// within maxDistance, with collider, point, normal and distance. Layer names get consistent numbers (Unity's built-in
// ones, then 8.. in order of first use).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
    }

    public struct RaycastHit
    {
        private Vector3 m_Point, m_Normal;
        private float m_Distance;

        public Vector3 point { get => m_Point; set => m_Point = value; }
        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(ray, maxDistance, layerMask);
            int n = System.Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in GameObject.s_all)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.m_components)
                {
                    var col = c as Collider;
                    float t; Vector3 n;
                    if (col == null || col.m_destroyed || !col.enabled || !Hit(col, ray.m_Origin, ray.m_Direction, out t, out n) || t > maxDistance) continue;
                    hits.Add(new RaycastHit { collider = col, point = ray.m_Origin + ray.m_Direction * t, normal = n, distance = t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Hit(Collider col, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            Transform tr = col.transform;
            Vector3 s = tr.lossyScale;
            float maxScale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            if (col is BoxCollider box) return Box(tr, Vector3.zero, box.size, o, d, out t, out n);
            if (col is MeshCollider mesh)
            {
                t = 0; n = Vector3.zero;
                if (mesh.sharedMesh == null) return false;
                Bounds b = mesh.sharedMesh.bounds;
                return Box(tr, (b.min + b.max) * 0.5f, b.max - b.min, o, d, out t, out n);
            }
            if (col is SphereCollider sphere) return Sphere(tr.position, sphere.radius * maxScale, o, d, out t, out n);
            var capsule = (CapsuleCollider)col;
            float r = capsule.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(0f, Mathf.Abs(s.y) - r);
            return Capsule(tr.position - tr.up * half, tr.position + tr.up * half, r, o, d, out t, out n);
        }

        // Slab test in the box's local space: the ray's parameter is the same there, as the mapping is affine.
        static bool Box(Transform tr, Vector3 centre, Vector3 size, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            Vector3 o1 = tr.InverseTransformPoint(o), d1 = tr.InverseTransformPoint(o + d) - o1, s1 = tr.lossyScale;
            float[] lo = { o1.x, o1.y, o1.z }, ld = { d1.x, d1.y, d1.z }, c = { centre.x, centre.y, centre.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var normal = new float[3];
            t = 0; n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-9f) { if (Mathf.Abs(lo[i] - c[i]) > h[i]) return false; continue; }
                float t1 = (c[i] - h[i] - lo[i]) / ld[i], t2 = (c[i] + h[i] - lo[i]) / ld[i];
                if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); normal = new float[3]; normal[i] = ld[i] > 0 ? -1f : 1f; }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            t = near; n = (tr.rotation * new Vector3(normal[0] / s1.x, normal[1] / s1.y, normal[2] / s1.z)).normalized;
            return true;
        }

        static bool Sphere(Vector3 c, float r, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
            t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f)); n = Vector3.zero;
            if (disc < 0 || oc.sqrMagnitude < r * r || t < 0) return false;
            n = (o + d * t - c).normalized;
            return true;
        }

        // The side of the segment's cylinder, else the nearer end sphere.
        static bool Capsule(Vector3 a, Vector3 b, float r, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            Vector3 ab = b - a, ao = o - a;
            float len2 = ab.sqrMagnitude;
            if (len2 > 0)
            {
                Vector3 dp = d - ab * (Vector3.Dot(d, ab) / len2), op = ao - ab * (Vector3.Dot(ao, ab) / len2);
                float A = dp.sqrMagnitude, B = Vector3.Dot(dp, op), C = op.sqrMagnitude - r * r, disc = B * B - A * C;
                if (A > 1e-12f && disc >= 0 && C > 0)
                {
                    t = (-B - Mathf.Sqrt(disc)) / A;
                    float along = Vector3.Dot(o + d * t - a, ab) / len2;
                    if (t >= 0 && along >= 0 && along <= 1) { n = (o + d * t - (a + ab * along)).normalized; return true; }
                }
            }
            float t2; Vector3 n2;
            bool hitA = Sphere(a, r, o, d, out t, out n), hitB = Sphere(b, r, o, d, out t2, out n2);
            if (hitB && (!hitA || t2 < t)) { t = t2; n = n2; }
            return hitA || hitB;
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> s_Layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
        };

        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Layers)
            {
                int index = s_Layers.IndexOf(layerName);
                if (index >= 0) return index;
                if (s_Layers.Count >= 32) return -1;
                s_Layers.Add(layerName);
                return s_Layers.Count - 1;
            }
        }
    }
}
