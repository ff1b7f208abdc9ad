// Engine stand-in: Camera, the main camera by tag, with orthographic and perspective projection between screen, viewport and world.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectValue;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public float aspect { get => aspectValue ?? (float)pixelWidth / pixelHeight; set => aspectValue = value; }
        int pixelWidth => Screen.width;
        int pixelHeight => Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in World.objects)
                {
                    if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (var c in go.components) if (c is Camera cam && !c.destroyed && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Half sizes of the view at a depth along the camera's forward axis.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;
        Vector3 ToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        // z of the screen point is the distance in front of the camera, along its forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var half = HalfView(position.z);
            float vx = position.x / pixelWidth * 2f - 1f, vy = position.y / pixelHeight * 2f - 1f;
            return ToWorld(new Vector3(vx * half.x, vy * half.y, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = ToLocal(position);
            var half = HalfView(local.z);
            float vx = half.x == 0f ? 0f : local.x / half.x, vy = half.y == 0f ? 0f : local.y / half.y;
            return new Vector3((vx + 1f) * 0.5f * pixelWidth, (vy + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        // The ray starts on the near plane: along forward for orthographic, away from the eye for perspective.
        public Ray ScreenPointToRay(Vector3 position)
        {
            var start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(start, orthographic ? transform.forward : start - transform.position);
        }
    }
}
