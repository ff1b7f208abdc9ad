/*
 * Moves this object to the world point under the mouse on every frame the left button is held, and
 * leaves it in place otherwise.
 */
using UnityEngine;

namespace FruitSalad.Gameplay
{
    public class FS_Mousefollow : MonoBehaviour
    {
        public FS_Mousefollow()
        {
        }

        private void Update()
        {
            if (Input.GetMouseButton(0))
            {
                Vector2 clickpoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.position = clickpoint;
            }
        }
    }
}
