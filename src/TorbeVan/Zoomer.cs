/*
 * Makes an object pulse by ping-ponging its scale around the size it had at Start. With
 * scaleAmount 0.5, each axis swings between −0.25 and +0.25 of its default, and speed sets how
 * fast. PowerShot_progressBar drives the speed.
 */
using UnityEngine;

namespace TorbeVan
{
    public class Zoomer : MonoBehaviour
    {
        Vector3 defaultScale;
        public float speed = 1f;
        public float scaleAmount = 0.5f;

        void Start()
        {
            defaultScale = transform.localScale;
        }

        void Update()
        {
            float halfAmount = scaleAmount * 0.5f;
            transform.localScale = defaultScale + Vector3.one * (-halfAmount + Mathf.PingPong(Time.time * speed, scaleAmount));
        }
    }
}
