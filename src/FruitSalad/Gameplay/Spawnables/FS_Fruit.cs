/*
 * Fruit that falls whole until Split cuts it into two child slices. The slices then fly and spin
 * under their own velocities on each fixed step. The object deactivates once both slices are below
 * YLimit, and OnDisable puts the slices back so the fruit is whole again when re-enabled.
 */
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using Support.Extensions;
using UnityEngine;

namespace FruitSalad.Gameplay.Spawnables
{
    public class FS_Fruit : FS_Spawnables
    {
        /// <summary>
        /// One half of the fruit, with its per-step move and spin amounts. Reset returns it to its
        /// parent's origin, unrotated and still.
        /// </summary>
        private struct Slice
        {
            public Transform Transform;
            public Vector3 Velocity;
            public Vector3 RotationVelocity;

            public void Reset()
            {
                Transform.localPosition = Vector3.zero;
                Transform.localEulerAngles = Vector3.zero;
                Velocity = Vector3.zero;
                RotationVelocity = Vector3.zero;
            }
        }

        private Slice _leftSlice;
        private Slice _rightSlice;

        public Color ColorJuice;

        public FS_Fruit()
        {
        }

        /// <summary>
        /// The first two children must be the slices, left then right.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _leftSlice.Transform = transform.GetChild(0);
            _rightSlice.Transform = transform.GetChild(1);
        }

        protected override void FixedUpdate()
        {
            if (FS_GameManager.Instance.IsGamePaused) return;
            base.FixedUpdate();

            if (IsCut) SplitSlices();

            // Deactivates only when both slices are below YLimit; before a cut they sit at the
            // fruit's own position.
            if (_leftSlice.Transform.position.y >= YLimit) return;
            if (_rightSlice.Transform.position.y >= YLimit) return;
            gameObject.Deactivate();
        }

        public void Split(float angle, float direction)
        {
            // Turning the collider off keeps a second knife hit from splitting the same fruit
            // again.
            if (Collider) Collider.enabled = false;

            // Mathf.Sign returns 1 for zero too, so a purely vertical cut also adds 180°. For
            // example, angle -90 with direction 1 gives z 90.
            SetAngle(direction == 1 ? angle + 180 : angle);

            var angleWithRespectToAxis = transform.eulerAngles.z;

            // eulerAngles reads back in 0 to 360, so z 90 takes this branch. The right slice jumps
            // up 0.13 to 0.15 and sideways 0.01 to 0.05 along direction, while the left drifts up
            // 0.01; otherwise the roles swap.
            if (angleWithRespectToAxis > 0f && angleWithRespectToAxis < 180f)
            {
                _rightSlice.Velocity = new Vector3(direction * Random.Range(0.01f, 0.05f), Random.Range(0.13f, 0.15f));
                _leftSlice.Velocity = new Vector3(0, 0.01f);
            }
            else
            {
                _rightSlice.Velocity = new Vector3(0, 0.01f);
                _leftSlice.Velocity = new Vector3(direction * Random.Range(0.01f, 0.05f), Random.Range(0.13f, 0.15f));
            }

            // Integer Random.Range excludes its maximum, so each slice spins by 2, 3 or 4 times
            // _time per step.
            _rightSlice.RotationVelocity = new Vector3(0, Random.Range(2, 5));
            _leftSlice.RotationVelocity = new Vector3(0, Random.Range(2, 5));

            IsCut = true;
        }

        private void SetAngle(float angle)
        {
            var fruitRotationVector = transform.eulerAngles;

            fruitRotationVector.z = angle;
            transform.eulerAngles = fruitRotationVector;
        }

        private void SplitSlices()
        {
            _rightSlice.Transform.localEulerAngles -= _rightSlice.RotationVelocity * _time;
            _leftSlice.Transform.localEulerAngles += _leftSlice.RotationVelocity * _time;

            // Each step takes twice _gravity from the vertical speed, capped at 0.2 up and 0.3
            // (right) or 0.35 (left) down. Positions then move by the velocity once per fixed
            // step, with no time factor.
            _rightSlice.Velocity.y = Mathf.Clamp(_rightSlice.Velocity.y - (_gravity * 2), -0.3f, 0.2f);
            _leftSlice.Velocity.y = Mathf.Clamp(_leftSlice.Velocity.y - (_gravity * 2), -0.35f, 0.2f);

            _rightSlice.Transform.position += _rightSlice.Velocity;
            _leftSlice.Transform.position += _leftSlice.Velocity;
        }

        private void OnDisable()
        {
            ResetValues();
            _leftSlice.Reset();
            _rightSlice.Reset();
        }

        protected override void ObjectOutOfScreen()
        {
            if (IsDummy) return;
        }
    }
}
