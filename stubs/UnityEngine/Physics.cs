// Stand-in for the Unity engine: colliders, ray casts and the pointer hit test (axis-aligned bounds, no simulation).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 p) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        /// <summary>
        /// The box stays axis-aligned around the transform position and ignores rotation, whereas
        /// Unity's BoxCollider2D turns with its object.
        /// </summary>
        internal override bool Contains(Vector2 p)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    /// <summary>Outline in local coordinates; one added at run time gets a 1x1 box around its object.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override void OnAdded() =>
            points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override bool Contains(Vector2 p)
        {
            var w = points.Select(q => (Vector2)transform.TransformPoint(q)).ToArray();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics
    {
        internal static T[] Enabled<T>() where T : Component =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Reverse()
                .Where(c => c switch { Collider c3 => c3.enabled, Behaviour b => b.enabled, _ => true }).ToArray();

        /// <summary>Nearest enabled BoxCollider the ray enters (a ray starting inside a box does not hit it).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var box in Enabled<BoxCollider>())
            {
                box.Bounds(out var min, out var max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float o = a == 0 ? origin.x : a == 1 ? origin.y : origin.z, v = a == 0 ? d.x : a == 1 ? d.y : d.z;
                    float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || near < 0 || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = box, point = origin + d * near };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The object whose collider is under the screen point, nearest the camera (smallest z).</summary>
        internal static GameObject PointerTarget(Vector3 screen)
        {
            Camera cam = Camera.main;
            Vector3 p = cam != null ? cam.ScreenToWorldPoint(screen) : screen;
            GameObject best = null;
            float bestZ = float.PositiveInfinity;
            foreach (var box in Enabled<BoxCollider>())
            {
                box.Bounds(out var min, out var max);
                if (p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && min.z < bestZ) { bestZ = min.z; best = box.gameObject; }
            }
            var hit = Physics2D.PointTest(p);
            if (hit != null && hit.transform.position.z < bestZ) best = hit.gameObject;
            return best;
        }
    }

    public static class Physics2D
    {
        /// <summary>A point test at origin: the enabled 2D collider there nearest the camera (the newest on a tie).
        /// A collider whose object has a Rigidbody2D that is not simulated is not in the physics world.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            // The direction and distance are ignored here; Unity's Physics2D.Raycast sweeps along
            // the direction up to the distance and returns the first collider the ray meets.
            var c = PointTest(origin);
            return c == null ? default : new RaycastHit2D { collider = c, point = origin };
        }

        internal static Collider2D PointTest(Vector2 p)
        {
            Collider2D best = null;
            foreach (var c in Physics.Enabled<Collider2D>())
                if (c.GetComponent<Rigidbody2D>()?.simulated != false && c.Contains(p) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
            return best;
        }
    }
}
