/*
 * Sets the camera's orthographic size to Screen.height / 200 at start, e.g. 3.84 on a
 * 768-pixel-high screen.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class ResizeCamera : MonoBehaviour
    {
        void Start()
        {
            GetComponent<Camera>().orthographicSize = Screen.height / 200f;
        }
    }
}
