/*
 * Moves the camera by easing it toward a target position and rotation on each physics step, but
 * only after setUpdateState(true). While the ball is in flight and following is on, the target is
 * rewritten by the active style. StartCamShake jitters the same target briefly.
 * setRandomCameraStyle currently always picks PAN_UPWARDS, so the FOLLOW branch only runs if
 * cameraStyle is set some other way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TorbeVan
{
    public class CameraController : MonoBehaviour
    {
        public static CameraController Instance;
        [SerializeField]
        private float camLerpSpeed;
        Vector3 targetPos;
        Quaternion targetRot;
        bool isCamFollow;
        bool shouldUpdate;
        CameraStyle cameraStyle;
        [SerializeField]
        private Transform colliderObject;

        void Start()
        {
            Instance = this;
            setRandomCameraStyle();
            targetPos = transform.position;
            targetRot = transform.rotation;
        }

        public void setRandomCameraStyle()
        {
            cameraStyle = CameraStyle.PAN_UPWARDS;
        }

        private void FixedUpdate()
        {
            // In FixedUpdate, Time.deltaTime is the fixed step. With camLerpSpeed 5 and a 0.02 s
            // step, the camera closes 10% of the remaining gap on each step.
            if (!shouldUpdate)
                return;
            // lerp pos and rot to target
            transform.position = Vector3.Lerp(transform.position, targetPos, camLerpSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, camLerpSpeed * Time.deltaTime);
            if (GameController.Instance.ball.isBallThrown && isCamFollow)
            {
                switch (cameraStyle)
                {
                    case CameraStyle.FOLLOW:
                        {
                            // FOLLOW retargets only while the camera is farther from the stumps
                            // than camFollowDistance, so it stops closing in once near.
                            if (Vector3.Distance(transform.position, GameController.Instance.stumps.transform.position) > GameController.Instance.globalData.camFollowDistance)
                                RefreshPosition_style1();
                        }
                        break;
                    case CameraStyle.PAN_UPWARDS:
                        {
                            RefreshPosition_style2();
                        }
                        break;
                    default:
                        {
                            RefreshPosition_style2();
                        }
                        break;
                }
            }
        }

        public void SetCamFollow(bool isCamFollow)
        {
            if(isCamFollow)
            {
                setRandomCameraStyle();
            }
            this.isCamFollow = isCamFollow;
        }

        public void setUpdateState(bool shouldUpdate)
        {
            this.shouldUpdate = shouldUpdate;
        }

        public void RefreshPosition_style1()
        {
            // set pos to camera lerp offset
            Vector3 pos = GameController.Instance.ball.transform.position.normalized;
            // Sits one unit past the ball along its direction from the origin, plus 0.4 up.
            // LookRotation(-targetPos) then aims the camera at the world origin.
            targetPos = GameController.Instance.ball.transform.position + pos + new Vector3(0f, 0.4f, 0f);
            // set rot to stumps
            targetRot = Quaternion.LookRotation(-targetPos);
        }

        public void RefreshPosition_style2()
        {
            // move camera
            Vector3 dir = Vector3.up;
            // The target rises 8 units per second of physics time while the ball flies, still
            // facing the origin.
            targetPos = targetPos + dir * 8f * Time.deltaTime;
            // set rot to stumps
            targetRot = Quaternion.LookRotation(-targetPos);
        }

        public void StartCamShake()
        {
            StartCoroutine("CamShake");
        }

        IEnumerator CamShake()
        {
            // For 0.4 s the target jumps to random points within 0.2 units of where it was. The
            // last jittered point stays as the target.
            float t = 0.4f;
            Vector3 origPos = targetPos;
            while (t >= 0.0f)
            {
                targetPos = origPos + Random.insideUnitSphere * 0.2f;
                t -= Time.deltaTime;
                yield return null;
            }
        }
    }
}
