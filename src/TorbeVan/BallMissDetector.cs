/*
 * Places this object on the flat line from the ball through the stumps, magnitude units beyond the
 * stumps, at the stumps' height; with the default magnitude of 2 it sits two units past them.
 */
using UnityEngine;

namespace TorbeVan {
    public class BallMissDetector : MonoBehaviour {
        public static BallMissDetector Instance;

        public Transform ballT,stumpsParentT;
        public float magnitude=2f;

        void Start() {
            Instance = this;
        }
        public void setPosition() {
            Vector3 direction = stumpsParentT.position - ballT.position;
            direction = new Vector3(direction.x, 0, direction.z).normalized;
            transform.position = stumpsParentT.position + direction * magnitude;
            transform.LookAt(-direction);
        }
    }
}
