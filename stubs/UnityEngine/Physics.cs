// Stand-in for Unity's physics (Vector3, Quaternion, Rigidbody, Collider, Collision): bodies move
// by their velocity and slow by their drag; contacts are delivered by Host.Touch and Host.Hit.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        // This plus other times k.
        internal Vector3 Plus(Vector3 other, float k)
        {
            return new Vector3(x + other.x * k, y + other.y * k, z + other.z * k);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    // Nothing reads a rotation's parts: it is only carried from one transform to another.
    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public float drag;
        public Vector3 velocity;

        // A body of unit mass, pushed straight away from the point.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 away = transform.position.Plus(explosionPosition, -1f);
            if (away.magnitude == 0f)
            {
                away = new Vector3(0f, 1f, 0f);
            }
            velocity = velocity.Plus(away, explosionForce / away.magnitude);
        }

        internal void Step(float dt)
        {
            velocity = new Vector3().Plus(velocity, 1f / (1f + dt * drag));
            transform.position = transform.position.Plus(velocity, dt);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }
}
