/*
 * Switches the camera into a cinematic view: activate pauses CameraController updates, snaps the
 * camera onto a holder and widens its field of view, deactivate undoes both, while Update spins
 * this object about its Y axis every frame.
 */
using UnityEngine;

namespace TorbeVan
{
    public class CinematicCamera : MonoBehaviour
    {
        public static CinematicCamera Instance;

        public Transform cameraT;
        public Transform cameraHolder;

        public float rotateSpeed;
        float originalFOV = 0;
        // Start is called before the first frame update
        void Start()
        {
            Instance = this;
            // Saved so deactivate can restore the field of view.
            originalFOV = cameraT.GetComponent<Camera>().fieldOfView;
        }

        public void activate()
        {
            CameraController.Instance.setUpdateState(false);
            cameraT.parent = cameraHolder;
            cameraT.localPosition = Vector3.zero;
            cameraT.localRotation = Quaternion.identity;
            cameraT.GetComponent<Camera>().fieldOfView = 107.30f;
        }

        public void deactivate()
        {
            CameraController.Instance.setUpdateState(true);
            // Detaching leaves the camera at its current world pose.
            cameraT.parent = null;
            cameraT.GetComponent<Camera>().fieldOfView = originalFOV;
        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(new Vector3(0, (rotateSpeed * Time.deltaTime)));
        }
    }
}
