/*
 * Recycles a fixed set of background layers. Each frame, any layer whose right edge is more than
 * 30 units left of the camera moves forward by layerWidth times the layer count, landing after the
 * last one. With 3 layers of width 20 that is 60 units. Subclasses can hook outOfScreen and
 * replace translateToNextLocation.
 */
using UnityEngine;

namespace DradaRen
{
    public class Panner : MonoBehaviour
    {
        public Transform[] layers;
        private GlobalClass globalClass;
        public float layerWidth;
        private float layerWidth_half;
        private Transform cameraTransform;

        private void Start()
        {
            cameraTransform = Camera.main.transform;
            globalClass = GlobalClass.Instance;
            layerWidth_half = layerWidth * 0.5f;
        }

        public virtual void outOfScreen(Transform transform)
        {
        }

        public virtual void translateToNextLocation(Transform transform)
        {
            transform.Translate(layerWidth * layers.Length, 0, 0);
        }

        private void checkIfOutOfScreen()
        {
            for (int i = 0; i < layers.Length; i++)
            {
                Transform layer = layers[i];
                // Despite its name, this holds the cull line: camera x minus 30.
                float screenWidth_half_meter = cameraTransform.position.x - 30f;

                if ((layer.position.x + layerWidth_half) < screenWidth_half_meter)
                {
                    outOfScreen(layer);
                    translateToNextLocation(layer);
                }
            }
        }

        private void Update()
        {
            checkIfOutOfScreen();
        }
    }
}
