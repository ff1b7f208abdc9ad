// Engine stand-in: 3D physics: Rigidbody, the colliders, PhysicMaterial, Physics queries and the collision records.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody gathers Force-mode pushes in pendingForce and adds Impulse-mode ones to velocity
    /// at once. The simulation's step calls Integrate, which turns those and gravity into velocity,
    /// applies drag and the frozen-position mask, and moves the transform. It then damps angular
    /// velocity, masks it in the body's own axes, caps it and turns the transform. Colliders give
    /// the step a world-space PhysicsShape, and WheelCollider casts downward for ground and is
    /// driven apart from the other colliders. Physics.Raycast returns the nearest hit that
    /// PhysicsWorld.Cast3D finds.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1 }
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
    }

    public class Rigidbody : Component, IPhysicsBody
    {
        [field: NonSerialized] public Vector3 velocity { get; set; }
        [field: NonSerialized] public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        /// <summary>
        /// Fixed at Unity's default value; unlike Unity, angular drag can't be read or set on the
        /// body here.
        /// </summary>
        const float angularDrag = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// Stored only: nothing here reads it, whereas in Unity it sets the point that forces and
        /// spin act about.
        /// </summary>
        public Vector3 centerOfMass { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        [NonSerialized] internal Vector3 pendingForce;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) pendingForce += force;
            else velocity += force / mass;
        }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(new Vector3(x, y, z)), mode);
        // The linear part only: no spin response.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        // Bodies never fall asleep here.
        public bool IsSleeping() => false;
        public void WakeUp() { }

        // ---- what the simulation uses ----
        bool IPhysicsBody.Is2D => false;
        bool IPhysicsBody.Dynamic => !isKinematic;
        float IPhysicsBody.InverseMass => isKinematic || mass <= 0f ? 0f : 1f / mass;
        Vector3 IPhysicsBody.Velocity { get => velocity; set => velocity = Mask(value); }
        Vector3 IPhysicsBody.MaskMove(Vector3 v) => Mask(v);

        Vector3 Mask(Vector3 v)
        {
            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        void IPhysicsBody.Integrate(float dt)
        {
            if (isKinematic) { pendingForce = Vector3.zero; return; }
            var v = velocity + pendingForce / mass * dt;
            if (useGravity) v += Physics.gravity * dt;
            pendingForce = Vector3.zero;
            v *= 1f / (1f + dt * drag);
            v = Mask(v);
            velocity = v;
            transform.position += v * dt;

            var c = constraints;
            // Rotation constraints hold the body's own axes, as in the engine.
            var w = Quaternion.Inverse(transform.rotation) * (angularVelocity * (1f / (1f + dt * angularDrag)));
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            w = transform.rotation * w;
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            angularVelocity = w;
            float speed = w.magnitude;
            if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal virtual PhysicsShape Shape => PhysicsShape.Box(transform, Vector3.zero, Vector3.zero, 3);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override PhysicsShape Shape => PhysicsShape.Box(transform, center, size, 3);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override PhysicsShape Shape => PhysicsShape.Round(transform, Vector3.zero, radius, 3);
    }

    // Taken by its box: the radius across, the height along its direction axis (0 = X, 1 = Y, 2 = Z).
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override PhysicsShape Shape
        {
            get
            {
                var size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                size[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, radius * 2f);
                return PhysicsShape.Box(transform, Vector3.zero, size, 3);
            }
        }
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip { get; set; }
        public float extremumValue { get; set; }
        public float asymptoteSlip { get; set; }
        public float asymptoteValue { get; set; }
        public float stiffness { get; set; }
    }

    public struct WheelHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    // No suspension or tyre model. Grounded when a solid collider lies within its radius and suspension below its centre;
    // then each physics step it pushes its body along its forward by motorTorque / radius and its brake takes up to
    // brakeTorque / radius off the body's momentum that way. rpm follows the body's speed along the wheel's forward axis.
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        /// <summary>
        /// Never read: Drive pushes along the wheel's own forward whatever this holds, unlike
        /// Unity, where it turns the wheel about its up axis.
        /// </summary>
        public float steerAngle { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { extremumSlip = 0.4f, extremumValue = 1f, asymptoteSlip = 0.8f, asymptoteValue = 0.5f, stiffness = 1f };
        public bool isGrounded => GroundHit(out _);
        public float rpm
        {
            get
            {
                var rb = attachedRigidbody;
                if (rb == null || radius <= 0f) return 0f;
                return Vector3.Dot(rb.velocity, transform.forward) / (2f * Mathf.PI * radius * transform.lossyScale.y) * 60f;
            }
        }
        internal bool GroundHit(out WheelHit hit)
        {
            hit = default;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            var origin = transform.TransformPoint(center);
            float reach = radius * Mathf.Abs(transform.lossyScale.y) + suspensionDistance;
            var own = attachedRigidbody;
            foreach (var h in PhysicsWorld.Cast3D(new Ray(origin, -transform.up), reach, Physics.DefaultRaycastLayers, false))
            {
                if (h.collider.attachedRigidbody == own && own != null) continue;
                hit = new WheelHit { collider = h.collider, point = h.point };
                return true;
            }
            return false;
        }
        internal void Drive(float dt)
        {
            var rb = attachedRigidbody;
            if (rb == null || rb.isKinematic || radius <= 0f || !GroundHit(out _)) return;
            var f = transform.forward;
            rb.AddForce(f * (motorTorque / radius));
            float v = Vector3.Dot(rb.velocity, f);
            rb.velocity -= f * (Math.Sign(v) * Math.Min(Math.Abs(v), brakeTorque / radius / rb.mass * dt));
        }
        internal override PhysicsShape Shape => PhysicsShape.Round(transform, center, radius, 3);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    // What a script is told about a collision: the other side's collider, object and body, and the contact.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        internal static bool queriesHitTriggers = true;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (var h in PhysicsWorld.Cast3D(new Ray(origin, direction), maxDistance, layerMask, queriesHitTriggers)) { hitInfo = h; return true; }
            return false;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
    }
}
