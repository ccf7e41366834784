// Stand-in for Unity's physics: a collider is a box of a given size around its object, with no
// rotation. Engine.StepPhysics finds the overlapping pairs each frame; a body moves by its velocity.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>Full size of the box, centred on the object.</summary>
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body)
                        return body;
                return null;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector3 reach = (size + other.size) / 2;
            return System.Math.Abs(d.x) <= reach.x && System.Math.Abs(d.y) <= reach.y && System.Math.Abs(d.z) <= reach.z;
        }

        internal float Distance(Vector3 point)
        {
            Vector3 d = point - transform.position;
            Vector3 half = size / 2;
            return new Vector3(System.Math.Max(System.Math.Abs(d.x) - half.x, 0), System.Math.Max(System.Math.Abs(d.y) - half.y, 0),
                System.Math.Max(System.Math.Abs(d.z) - half.z, 0)).magnitude;
        }
    }

    public class Collision
    {
        public Collision(Collider collider) => this.collider = collider;

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public float drag = 1;
        public Vector3 velocity;

        /// <summary>A push away from the centre, weaker with distance; none beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - explosionPosition;
            float falloff = 1 - away.magnitude / explosionRadius;
            if (falloff > 0)
                velocity = velocity + away.normalized * (explosionForce * falloff / mass);
        }

        internal void Move(float deltaTime)
        {
            if (isKinematic || velocity == Vector3.zero)
                return;
            transform.position = transform.position + velocity * deltaTime;
            velocity = velocity * System.Math.Max(0, 1 - drag * deltaTime);
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.Tree(true).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Distance(position) <= radius).ToArray();
        }
    }
}
