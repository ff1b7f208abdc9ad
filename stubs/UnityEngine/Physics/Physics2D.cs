// Engine stand-in: 2D physics: Rigidbody2D, the 2D colliders, PlatformEffector2D, Physics2D queries and the collision records.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody2D collects forces until the simulation's step calls Integrate, which turns force
    /// over mass plus scaled gravity into velocity, applies drag and the frozen-axis mask, then
    /// moves the transform. Each 2D collider hands the step a world-space PhysicsShape built from
    /// its transform, offset and size or radius. Physics2D's Raycast and OverlapCircle pass
    /// straight to PhysicsWorld and take its first result.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component, IPhysicsBody
    {
        [field: NonSerialized] public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }
        [NonSerialized] internal Vector2 pendingForce;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) pendingForce += force;
        }

        // ---- what the simulation uses ----
        bool IPhysicsBody.Is2D => true;
        bool IPhysicsBody.Dynamic => bodyType == RigidbodyType2D.Dynamic && simulated;
        float IPhysicsBody.InverseMass => bodyType != RigidbodyType2D.Dynamic || mass <= 0f ? 0f : 1f / mass;
        Vector3 IPhysicsBody.Velocity { get => velocity; set => velocity = Mask(value); }
        Vector3 IPhysicsBody.MaskMove(Vector3 v) => Mask(v);

        Vector2 Mask(Vector2 v)
        {
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            return v;
        }

        /// <summary>
        /// Only the position moves: unlike Unity, a Rigidbody2D here has no angular velocity or
        /// rotation, so FreezeRotation changes nothing.
        /// </summary>
        void IPhysicsBody.Integrate(float dt)
        {
            var force = pendingForce;
            pendingForce = Vector2.zero;
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            var v = velocity;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                v += (force / mass + Physics2D.gravity * gravityScale) * dt;
                v *= 1f / (1f + dt * drag);
            }
            v = Mask(v);
            velocity = v;
            transform.position += (Vector3)(v * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => Shape.bounds;
        internal virtual PhysicsShape Shape => PhysicsShape.Box(transform, offset, Vector3.zero, 2);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override PhysicsShape Shape => PhysicsShape.Box(transform, offset, size, 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override PhysicsShape Shape => PhysicsShape.Round(transform, offset, radius, 2);
    }

    // A one-way platform for the colliders of its object that are usedByEffector: a contact counts only from within
    // surfaceArc around the object's up; a body that came in from outside it passes through until they part.
    public class PlatformEffector2D : Behaviour
    {
        public bool useOneWay { get; set; } = true;
        public float surfaceArc { get; set; } = 180f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    // As the engine names them: collider is the other side's, otherCollider this side's.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => PhysicsWorld.IgnoreLayers(true, layer1, layer2, ignore);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => PhysicsWorld.Cast2D(origin, direction, distance, layerMask).FirstOrDefault();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
            => PhysicsWorld.Overlap2D(point, radius, layerMask).FirstOrDefault();
    }
}
