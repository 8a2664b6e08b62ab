// Stand-in for the Unity engine (UnityEngine): Input (fed by EngineHost.Drag), Camera, colliders and Physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct Touch
    {
        public int fingerId { get; }
    }

    public static partial class Input
    {
        internal static bool down, up, held;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// The mouse counts as one touch while it is down, held or just released, whereas Unity's
        /// touchCount counts only real touches.
        /// </summary>
        public static int touchCount => down || held || up ? 1 : 0;
        /// <summary>
        /// The index is ignored and every call returns a default Touch with fingerId 0, unlike
        /// Unity, which returns that touch's data.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch();
        internal static void Reset() { down = up = held = false; mousePosition = Vector3.zero; }
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get
            {
                foreach (var go in Scene.all)
                    if (go.tag == "MainCamera" && go.Running && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        float Aspect => (float)Screen.width / Screen.height;
        Vector3 ViewDir(Vector3 p) =>
            new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * Aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 d = transform.rotation * ViewDir(pos);
            return new Ray(transform.position + d * 0.3f, d);
        }
        public Vector3 ScreenToWorldPoint(Vector3 pos) => transform.position + transform.rotation * (ViewDir(pos) * pos.z);
        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public abstract partial class Collider : Behaviour
    {
        internal bool Usable => enabled && !destroyed && gameObject.Running;
        internal abstract float? Hit(Ray ray);
        internal abstract Vector3 Closest(Vector3 p);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float? t = Usable ? Hit(ray) : null;
            if (t == null || t > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(t.Value), distance = t.Value, collider = this };
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override float? Hit(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = 0, tmax = float.MaxValue;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (Math.Abs(oo[i]) > hh[i]) return null; continue; }
                float a = (-hh[i] - oo[i]) / dd[i], b = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(a, b)); tmax = Math.Min(tmax, Math.Max(a, b));
                if (tmin > tmax) return null;
            }
            // A ray starting inside the box hits it at distance 0, whereas Unity's raycasts skip a
            // collider that the ray starts inside.
            return tmin;
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p), h = size / 2;
            return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }
    }

    public partial class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// This is always the transform position, while Unity's SphereCollider also adds its center
        /// offset.
        /// </summary>
        internal Vector3 WorldCenter => transform.position;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal override float? Hit(Ray ray)
        {
            Vector3 m = ray.origin - WorldCenter;
            float b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - WorldRadius * WorldRadius;
            if (c > 0 && b > 0) return null;
            float disc = b * b - c;
            if (disc < 0) return null;
            return Math.Max(0, -b - (float)Math.Sqrt(disc));
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
        }
    }

    public static partial class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching.Clear();

        static IEnumerable<Collider> Colliders(int mask) =>
            Scene.all.Where(g => g.Running && (mask & (1 << g.layer)) != 0).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in Colliders(layerMask))
                if (c.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();

        // 两个球形碰撞体开始重叠时，向双方发 OnTriggerEnter
        internal static void Step()
        {
            // Only sphere pairs are tested and only OnTriggerEnter is sent, with no isTrigger flag
            // or Rigidbody needed and no Stay or Exit messages, unlike Unity.
            var list = Colliders(~0).OfType<SphereCollider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if ((list[i].WorldCenter - list[j].WorldCenter).magnitude <= list[i].WorldRadius + list[j].WorldRadius && list[i].gameObject != list[j].gameObject)
                        now.Add((list[i], list[j]));
            foreach (var (a, b) in now)
            {
                if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                Tell(a, b);
                Tell(b, a);
            }
            touching = now;
        }

        static void Tell(Collider self, Collider other)
        {
            if (!self.gameObject.Running || !other.Usable) return;
            foreach (var c in self.gameObject.comps.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Scene.Send(mb, "OnTriggerEnter", other);
        }
    }
}
