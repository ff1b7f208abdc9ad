/*
 * Moves the fireball left along its local x axis at speed units per second.
 */
using UnityEngine;

namespace DradaRen
{
    public class ObstacleFireBall : Obstacle
    {
        public float speed = 5f;

        void Start()
        {
        }

        void Update()
        {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
        } 
    }
}
