// Part of the Unity engine stand-in: Collider, BoxCollider, Collision and ContactPoint (data only; the physics stand-in fills them).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// This is kept apart from sharedMaterial, and reading it makes no copy. In Unity, reading
        /// material the first time instantiates a copy of the shared material for this collider.
        /// </summary>
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }

        /// <summary>This collider alone against the ray (its world bounds).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            // The ray is tested only against this axis-aligned box, so it can hit corners of a
            // rotated or non-box shape where Unity, which tests the collider's true shape, reports
            // a miss.
            Bounds b = GetWorldBounds();
            if (!b.IntersectRay(ray, out float d) || d < 0f || d > distance) return false;
            hitInfo = Physics.MakeHit(this, b, ray, d);
            return true;
        }

        /// <summary>World-space bounds: the collider's own shape when it has one, else its renderer's bounds, else a unit box.</summary>
        public Bounds bounds => GetWorldBounds();

        internal virtual Bounds GetWorldBounds()
        {
            Renderer r = gameObject != null ? gameObject.GetComponent(typeof(Renderer)) as Renderer : null;
            if (!IsNull(r))
            {
                Bounds rb = r.bounds;
                if (rb.size != Vector3.zero) return rb;
            }
            return LocalBoxToWorld(Vector3.zero, Vector3.one);
        }

        /// <summary>The axis-aligned world bounds of a local box (center, size) under this collider's transform.</summary>
        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            if (t == null) return new Bounds(center, size);
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 e = size * 0.5f;
            var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(m.MultiplyPoint3x4(center + corner));
            }
            return b;
        }
    }

    public sealed class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds GetWorldBounds() => LocalBoxToWorld(center, size);
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Collider m_OtherCollider;

        public Vector3 point => m_Point;
        public Collider otherCollider => m_OtherCollider;
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        internal Vector3 m_ImpactForceSum;

        public Collision() { }

        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public GameObject gameObject => m_Collider != null ? m_Collider.gameObject : null;
        public ContactPoint[] contacts => m_Contacts;
        public Vector3 impactForceSum => m_ImpactForceSum;
    }
}
