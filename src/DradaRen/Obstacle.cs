/*
 * Base for hazards: when a collider named "Player" enters this trigger, that player's
 * collidedWithObstacle runs.
 */
using UnityEngine;

namespace DradaRen
{
    public class Obstacle : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.name == "Player")
            {
                collider.GetComponent<Player>().collidedWithObstacle();
            }
        }
    }
}
