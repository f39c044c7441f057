// Stand-in for UnityEngine (physics holders): Rigidbody, Collider, BoxCollider, Collision; they keep values, nothing is simulated.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;

        static Vector3 Change(Vector3 f, ForceMode mode, float mass) => mode switch
        {
            ForceMode.Impulse => f / mass,
            ForceMode.VelocityChange => f,
            ForceMode.Force => f * Time.fixedDeltaTime / mass,
            _ => f * Time.fixedDeltaTime,
        };

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) linearVelocity += Change(force, mode, mass);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque is divided by mass here; Unity divides by the inertia tensor.
            if (!isKinematic) angularVelocity += Change(torque, mode, mass);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Collision { }
}
