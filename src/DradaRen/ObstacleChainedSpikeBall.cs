/*
 * Swings between +rotationRangeHalf and -rotationRangeHalf degrees about z; with the defaults 90
 * and 100, one sweep takes 1.8 seconds.
 */
using UnityEngine;

namespace DradaRen
{
    public class ObstacleChainedSpikeBall : Obstacle
    {
        public float rotateSpeed = 100f;
        public int rotationRangeHalf = 90;

        void Start()
        {

        }

        void Update()
        {
            float z = rotationRangeHalf - Mathf.PingPong(Time.time * rotateSpeed, rotationRangeHalf * 2);
            transform.localRotation = Quaternion.Euler(0, 0, z);
        }
    }
}
