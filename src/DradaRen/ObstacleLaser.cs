/*
 * Turns the laser's hit detection on or off through colliderRef; hits use the inherited trigger
 * check.
 */
using UnityEngine;

namespace DradaRen
{
    public class ObstacleLaser : Obstacle
    {
        public Collider2D colliderRef;

        void Start()
        {

        }
        public void enableLaser()
        {
            colliderRef.enabled = true;
        }
        public void disableLaser()
        {
            colliderRef.enabled = false;
        }
    }
}
