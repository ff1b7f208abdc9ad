/*
 * Spins the spike about z every frame at 500 degrees per second: positive when
 * shouldRotateClockwise is set, negative otherwise. With shouldRotate off the speed stays 0, so
 * the spike does not turn. Hits come from the inherited trigger check.
 */
using UnityEngine;

namespace DradaRen
{
    public class LongSpike : Obstacle
    {
        private float rotationSpeed;
        public bool shouldRotate, shouldRotateClockwise;

        private void Start()
        {
            rotationSpeed = 0;

            if (shouldRotate)
            {
                if (shouldRotateClockwise)
                {
                    rotationSpeed = rotationMagnitude_clockwise;
                }
                else
                {
                    rotationSpeed = rotationMagnitude_anticlockwise;
                }
            }
        }

        private void rotate()
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * rotationSpeed));
        }

        private void Update()
        {
            rotate();
        }
        private const float rotationMagnitude_anticlockwise = -500; 
        private const float rotationMagnitude_clockwise = 500; 
}
}
