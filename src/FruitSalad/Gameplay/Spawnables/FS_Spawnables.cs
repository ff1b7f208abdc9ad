/*
 * Launches a spawned object across the screen with hand-rolled motion in place of Unity gravity.
 * Awake scales the mass and derives a base force and a bottom cut-off from the screen size. Enable
 * then picks a random side, a launch velocity from GetForce and a gravity step. FixedUpdate adds
 * gravity to that velocity and moves the rigidbody by it each fixed step until the object is cut.
 * Below the cut-off it calls the ObjectOutOfScreen hook and is deactivated, and ResetValues clears
 * the motion state for the next launch.
 */
using System;
using UnityEngine;

namespace FruitSalad.Gameplay.Spawnables
{
    public class FS_Spawnables : MonoBehaviour
    {
        /// <summary>
        /// Overwritten in Awake from the scaled mass.
        /// </summary>
        protected float _baseForce = 0.38f;
        private const float _maxDownwardAcceleration = 0.5f;
        protected float _gravity;
        private Vector3 _rotationVel;
        private Vector3 _eulerAngles;
        private Vector2 _screenSize;
        protected float _time;
        private Vector2 _velocity;
        protected Collider2D Collider;
        protected bool IsCut;
        protected bool IsDummy;
        public float Mass;
        protected Rigidbody2D RigidBody;
        public SpawnableTags SpawnableTag; 
        [HideInInspector]
        public ObjectState State;
        protected float YLimit;

        protected virtual void Awake()
        {
            // Scales the inspector mass down by 1000, e.g. 10 becomes 0.01; this scaled value is
            // also the per-step gravity base in Enable.
            Mass *= 0.001f;
            RigidBody = GetComponent<Rigidbody2D>();

            //We want the spawnables to be manipulated with just our gravity code, otherwise,
            //Unity's gravity would have performed two calculations.
            RigidBody.gravityScale = 0;
            Collider = GetComponent<Collider2D>();

            // World coordinates of the screen's top-right corner; x and y serve as the horizontal
            // and vertical extents below.
            _screenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            // One unit beyond the negated top edge, e.g. a top at y 5 gives a limit of -6.
            YLimit = -(_screenSize.y + 1);

            // A scaled mass of 0.01 gives 0.455; GetForce draws the upward push from 40 to 50
            // percent of it.
            _baseForce = 25 * Mass + 0.205f;
        }

        public void Enable(float velocityIncrement, bool isDummy = false)
        {
            IsDummy = isDummy;

            // A dummy gets no side flip, velocity, gravity, rotation or collider change from this
            // call.
            if (isDummy) return;

            var direction = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
            transform.position = new Vector3(direction * transform.position.x, transform.position.y,
                transform.position.z);

            Collider.enabled = true;
            // _time is reused: first it scales the launch force, then the gravity, which grows 2.5
            // times as fast; an increment of 0.2 gives 1.2 times the force and 1.5 times the mass
            // as gravity.
            _time = 1 + velocityIncrement;
            var incrementedForce = GetForce(direction) * _time;
            _time = 1 + velocityIncrement * 2.5f;
            _gravity = Mass * _time;

            _velocity = incrementedForce;

            if (SpawnableTag != SpawnableTags.DoubleSpeed && SpawnableTag != SpawnableTags.LongKnife && SpawnableTag != SpawnableTags.SmallKnife && SpawnableTag!= SpawnableTags.Shield && SpawnableTag != SpawnableTags.MultiKnife)
            {
                // Tags listed in the condition keep their current rotation and never spin in
                // FixedUpdate.
                _eulerAngles = new Vector3 (0, UnityEngine.Random.Range (-80f, 0f), UnityEngine.Random.Range (0f, 30f));
                transform.rotation = Quaternion.Euler(_eulerAngles);
            }

            // Spin of 1 to 4 degrees around z per fixed step, with a random sign.
            float iRotationSpeed = UnityEngine.Random.Range (1f, 4f);
            iRotationSpeed = UnityEngine.Random.value < 0.5f ? iRotationSpeed : - iRotationSpeed;
            _rotationVel = new Vector3 (0, 0, iRotationSpeed);
        }

        private Vector2 GetForce(int direction)
        {
            Vector3 force = Vector3.zero;
            // Target point 1.5 extents out on the side opposite direction, so the horizontal push
            // carries the object across the screen.
            var originX = direction * -(_screenSize.x * 1.5f);


            // E.g. extent 3, x 2, direction 1: target -4.5, giving -6.5 * 0.0119 ≈ -0.077 units
            // per step.
            force.x = (originX - transform.position.x) * 0.0119f;
            force.y = UnityEngine.Random.Range(0.4f * _baseForce, 0.5f * _baseForce); //For float results, the ranges need to be floats too

            return force;
        }

        protected virtual void FixedUpdate()
        {
            if (!IsCut)
            {
                if (SpawnableTag != SpawnableTags.DoubleSpeed && SpawnableTag != SpawnableTags.LongKnife && SpawnableTag != SpawnableTags.SmallKnife  && SpawnableTag != SpawnableTags.Shield && SpawnableTag != SpawnableTags.MultiKnife)
                {
                    _eulerAngles += _rotationVel;
                    transform.eulerAngles = _eulerAngles;
                }

                //We want to limit downward acceleration to 0.5f, our max gravity;
                //This is also more convenient if we can control the ascending and descending speeds.
                if (_velocity.y > -_maxDownwardAcceleration)
                    _velocity.y -= _gravity;

                // Velocity is in units per fixed step, not per second, so speed depends on
                // Time.fixedDeltaTime.
                RigidBody.position += _velocity;
            }

            // Checked even after a cut, so cut objects are still deactivated once they fall out of
            // view.
            if (transform.position.y < YLimit)
            {
                ObjectOutOfScreen();
                this.gameObject.Deactivate();
            }
        }

        protected void ResetValues()
        {
            // IsDummy and the collider are not touched here.
            State = ObjectState.IsFree;
            transform.eulerAngles = Vector3.zero;
            _eulerAngles = Vector3.zero;
            _rotationVel = Vector3.zero;
            _velocity = Vector2.zero;
            _gravity = 0;
            IsCut = false;
        }

        protected virtual void ObjectOutOfScreen()
        {
        }
    }
}
