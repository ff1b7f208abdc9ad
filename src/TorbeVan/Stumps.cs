/*
 * Controls a set of stumps whose child rigidbodies are captured in Awake together with their local
 * positions, so Reset can snap them back after physics knocks them over. It can also swap stump
 * renderer positions and show only the middle stump for target play. Other methods toggle the
 * blink objects and trails, set textures, and throw the bales with random forces.
 */
using UnityEngine;
using System.Collections.Generic;
namespace TorbeVan
{
    public class Stumps : MonoBehaviour
    {
        #region PRIVATE_VARAIBLES
        List<Rigidbody> wickets;
        List<Vector3> positions = new List<Vector3>();
        [SerializeField] List<MeshRenderer> meshRend = new List<MeshRenderer>();
        List<Vector3> stumpPositions = new List<Vector3>();
        [SerializeField] List<GameObject> blinkers = new List<GameObject>();
        [SerializeField] List<GameObject> onMiddleStump = new List<GameObject>();
        #endregion

        #region PUBLIC_VARIABLES
        public List<Rigidbody> bales = new List<Rigidbody>();


        #endregion

        #region UNITY_CALLBACKS
        void Awake()
        {
            // wickets and positions are index-aligned: positions[i] is the starting local position
            // of wickets[i].
            wickets = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());

            for (int i = 0; i < wickets.Count; i++)
            {
                positions.Add(wickets[i].transform.localPosition);
            }

            for (int i = 0; i < meshRend.Count; i++)
            {
                // The world positions of the renderers are kept as fixed slots for the swap in
                // Reset.
                stumpPositions.Add(meshRend[i].transform.position);
            }
            SetBlink(false);
        }
        #endregion

        #region PUBLIC_METHODS
        public void Reset(bool shouldSwapPositions = true, int turnCount = 0)
        {
            SetBlink(false);
            for (int i = 0; i < wickets.Count; i++)
            {
                SetTrailRenderer(false);
                // Wickets hidden by ResetTarget are reactivated, and each one is made kinematic
                // and returned to its recorded position with identity world rotation.
                if (!wickets[i].gameObject.activeSelf)
                {
                    wickets[i].gameObject.SetActive(true);
                }

                wickets[i].isKinematic = true;
                wickets[i].transform.localPosition = positions[i];
                wickets[i].transform.rotation = Quaternion.identity;
            }
            if (shouldSwapPositions)
            {
                    // Swaps renderer 1 with a random renderer using the slots recorded in Awake,
                    // which needs at least two renderers; with rand 2, renderer 1 moves to slot 2
                    // and renderer 2 to slot 1, and with rand 1 nothing changes.
                    int rand = UnityEngine.Random.Range(0, meshRend.Count);

                    meshRend[1].transform.position = stumpPositions[rand];
                    meshRend[rand].transform.position = stumpPositions[1];
            }
        }

        public void ResetTarget()
        {
            SetBlink(false);
            for (int i = 0; i < wickets.Count; i++)
            {
                // Only wickets tagged MiddleStump are restored, and every other wicket stays
                // deactivated until the next Reset.
                if (wickets[i].tag == "MiddleStump")
                {
                    wickets[i].isKinematic = true;
                    wickets[i].transform.localPosition = positions[i];
                    wickets[i].transform.rotation = Quaternion.identity;
                }
                else {
                    wickets[i].gameObject.SetActive(false);
                }
            }
        }

        public void SetBlink(bool isBlink)
        {
            for (int i = 0; i < blinkers.Count; i++)
            {
                blinkers[i].SetActive(isBlink);
            }
            // Turning blink off also clears the middle-stump blink objects, while turning it on
            // leaves them as they are.
            if (!isBlink)
            {
                SetBlinkOnHittingMiddleStump(isBlink);
            }
        }

        public void SetBlinkOnHittingMiddleStump(bool isBlink)
        {
            for (int i = 0; i < onMiddleStump.Count; i++)
            {
                onMiddleStump[i].SetActive(isBlink);
            }
        }

        public void SetKinematic(bool isKinematic)
        {
            for (int i = 0; i < wickets.Count; i++)
            {
                wickets[i].isKinematic = isKinematic;
            }
        }

        public void SetTrailRenderer(bool enable)
        {
            for (int i = 0; i < wickets.Count; i++)
            {
                // Each wicket needs a TrailRenderer component.
                TrailRenderer trail = wickets[i].GetComponent<TrailRenderer>();
                trail.enabled = enable;
            }
        }

        public void SetTexture(Texture tex) {
            for (int i = 0; i < meshRend.Count; i++)
            {
                // Reading .material gives each renderer its own material instance, so only these
                // stumps change.
                meshRend[i].material.mainTexture = tex;
            }
        }
        #endregion

        public void makeBalesFly () {
            for (int i = 0; i < bales.Count; i++) {
                // maxAngularVelocity is raised first so that the spin of 100 is not clamped to the
                // lower default.
                bales [i].maxAngularVelocity = 100;
                bales [i].angularVelocity = Vector3.forward * 100;
                float varianceAmount = 0.5f;
                Vector3 varied = new Vector3 (bales [i].position.x + Random.Range (-varianceAmount, varianceAmount), bales[i].position.y, bales[i].position.z);
                // The upward force is an int from 10 to 99, applied at a point shifted up to 0.5
                // in x, which also adds torque.
                bales [i].AddForceAtPosition (Vector3.up * (Random.Range (10, 100)), varied);
            }
        }
    }
}
