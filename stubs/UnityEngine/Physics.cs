// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts call.
// There is no physics solver: bodies move by their velocity and the host reports contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float angularVelocity;

        /// <summary>
        /// Without mass, a force changes the velocity as it would on a body of mass 1, and a
        /// kinematic body is pushed too; Unity divides the force by the mass and leaves kinematic
        /// bodies unmoved.
        /// </summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
        public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class PhysicsMaterial2D : Object { }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            Rigidbody2D body = other.GetComponentInParent<Rigidbody2D>();
            gameObject = body != null ? body.gameObject : other.gameObject;
        }

        public GameObject gameObject { get; private set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) { return ignored.Contains((collider1, collider2)); }
    }
}
