// Stand-in for Unity's physics: colliders have axis-aligned bounds, Raycast and Linecast test against them,
// and the physics step sends trigger and collision messages from a bounds-overlap check (a pair where one
// side has a Rigidbody). Rigidbody keeps its values; there are no forces and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        /// <summary>Builtin layers keep Unity's numbers; the game's own layers get 8 and up, in the order first asked.</summary>
        public static int NameToLayer(string name)
        {
            int l;
            // An undefined name is given a new layer here, unlike Unity, which returns -1.
            if (!layers.TryGetValue(name, out l)) { l = 8 + layers.Count(p => p.Value >= 8); if (l > 31) return -1; layers[name] = l; }
            return l;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        /// <summary>The world box: the local shape scaled and moved with the transform (rotation ignored).</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size))); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get { Vector3 s = Abs(transform.lossyScale); float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) * 2f; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        /// <summary>The change of velocity a force gives over one physics step, kept in velocity.</summary>
        public void AddForce(Vector3 force)
        {
            if (isKinematic) return;
            velocity += force * Time.fixedDeltaTime / (mass <= 0f ? 1f : mass);
        }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        /// <summary>
        /// This does nothing in this stub; in Unity it wakes a sleeping body.
        /// </summary>
        public void WakeUp() { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Active()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
        }

        static bool Hits(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Active())
            {
                float d;
                if (Hits(c, layerMask) && c.bounds.IntersectRay(ray, out d) && d <= maxDistance) hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
        }

        /// <summary>Trigger and collision messages from the overlap of the colliders' boxes.</summary>
        internal static void Step()
        {
            Collider[] all = Active().ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach ((Collider, Collider) p in now) Contact(p.Item1, p.Item2, touching.Contains(p) ? "Stay" : "Enter");
            foreach ((Collider, Collider) p in touching.ToArray())
                if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Contact(p.Item1, p.Item2, "Exit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, phase, trigger);
            if (a != null && b != null) Send(b, a, phase, trigger);
        }
        static void Send(Collider self, Collider other, string phase, bool trigger)
        {
            if (self == null || other == null) return;
            object arg = other;
            if (!trigger)
            {
                Rigidbody ra = self.attachedRigidbody, rb = other.attachedRigidbody;
                Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
                Vector3 point = other.bounds.ClosestPoint(self.bounds.center);
                arg = new Collision
                {
                    collider = other,
                    relativeVelocity = vb - va,
                    contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized } }
                };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Disabled scripts are skipped here, unlike Unity, which also sends trigger and
            // collision messages to disabled MonoBehaviours.
            foreach (GameObject g in targets)
                if (g != null && g.activeInHierarchy)
                    foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
                        if (m != null && m.enabled)
                        {
                            try { Messages.Call(m, message, arg, true); }
                            catch (Exception ex) { Debug.LogException(ex); }
                        }
        }
    }
}
