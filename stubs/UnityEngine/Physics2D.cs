// Stand-in for the Unity engine: 2D bodies move under gravity; there are no shapes and no collision detection.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float angularVelocity;
        public float mass = 1f;
        Vector2 force;
        float torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        // With no shapes here, a force acts on the centre and a torque only changes angularVelocity.
        public void AddTorque(float t) => torque += t;
        public void AddForceAtPosition(Vector2 f, Vector2 at) => force += f;

        // One frame: forces and gravity change the velocity, then the velocity moves the body.
        internal void Move(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            angularVelocity += torque / mass * dt;
            force = Vector2.zero;
            torque = 0f;
            position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    // What the host hands to OnCollisionEnter2D: the other object of the contact.
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collision2D(GameObject other) => gameObject = other;
    }
}
