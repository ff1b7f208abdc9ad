/*
 * Drives one ball through a throw. A quick press-and-release that starts on the touch area during
 * play launches the ball. Its speed comes from the projectile range formula plus a swipe bonus,
 * and its direction is horizontal, toward the release point. While in flight it spins faster and,
 * if wind was set, is pushed sideways on each physics step. Stump and bail contacts and the miss
 * trigger are reported to GameController once per throw. SetNewPos rearms the ball and recomputes
 * the wind's sideways axis for the next throw.
 */
using UnityEngine;

namespace TorbeVan
{
    public class BallController : MonoBehaviour
    {
        Rigidbody rb;
        [SerializeField]
        SphereCollider selfCollider;
        private float colliderRadius;
        bool isBallTouched;
        bool isSwipe;
        bool isBallCollided;
        public bool isBallThrown;
        Vector3 initialTouchPos;
        Vector3 lastTouchPos;
        Vector3 finalTouchPos;
        /// <summary>
        /// Degrees per second about the local x and z axes. A thrown ball spins 500 times faster.
        /// </summary>
        Vector3 rotationSpeed = new Vector3(50, 0, 50);
        PlayerInputData playerInputData;
        bool isWindSpeed;
        float windForceMultiplier;
        [SerializeField]
        private TrailRenderer defaultTrail;
        [SerializeField]
        private Transform fireModeParticleEffectParent;

        public Texture texture_default, texture_2x, texture_3x;
        float touchDownTime = 0;

        Vector3 currentRightVectorOf_ballToStumpsVector;

        // Start is called before the first frame update
        void Start()
        {
            rb = GetComponent<Rigidbody>();
            playerInputData = GameController.Instance.playerInputData;
            colliderRadius = selfCollider.radius;
        }

        // Update is called once per frame
        void Update()
        {
            if (!isBallThrown)
                transform.Rotate(rotationSpeed * Time.deltaTime, Space.Self);
            else
                transform.Rotate(rotationSpeed * 500 * Time.deltaTime, Space.Self);

            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rayhit;
                int layerMask = LayerMask.GetMask("BallTouchArea");
                // Only a press on the BallTouchArea layer arms a throw, once the round runs (past the
                // preview pages and the 3-2-1).
                if (CanvasUIController.Instance.canvasState == CanvasUIController.CanvasState.Playing && !BeforeGameStartTimer.Instance.isTimerRunning
                    && Physics.Raycast(ray, out rayhit, Mathf.Infinity, layerMask))
                {
                    isBallTouched = true;
                    initialTouchPos = Input.mousePosition;
                    lastTouchPos = Input.mousePosition;
                    touchDownTime = Time.time;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                lastTouchPos = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Only the last frame's movement counts here, because lastTouchPos is refreshed on
                // every held frame.
                if (Input.mousePosition.y - lastTouchPos.y < playerInputData.swipeDelta)
                {
                    isSwipe = false;
                }
                else
                {
                    isSwipe = true;
                }

                // A throw needs a press that began on the touch area, a ball not already in
                // flight, and a release within 0.3 s of the press. A slower hold is ignored.
                if (isBallTouched && !isBallThrown && (Time.time - touchDownTime) <= 0.3f)
                {
                    ballThrowLogic();
                }
            }
        }

        private void ballThrowLogic()
        {
            finalTouchPos = Input.mousePosition;
            // The collider is halved for the flight and restored in SetNewPos.
            selfCollider.radius = colliderRadius / 2;
            Vector3 angle = GetProjectileAngle();
            rb.isKinematic = false;
            // The direction vector is not renormalized after its y is zeroed. Horizontal speed is
            // therefore the computed velocity scaled by that vector's flattened length.
            rb.velocity = angle * GetVelocity();
            isBallTouched = false;
            isSwipe = false;
            isBallThrown = true;
            GameController.Instance.BallThrown();
            defaultTrail.enabled = true;
        }

        private void FixedUpdate()
        {
            // Wind acts only after SetWindSpeed and while the body moves. The sign of
            // windForceMultiplier picks the side of the ball-to-stumps line.
            if (rb.velocity.magnitude > 0 && isWindSpeed)
            {
                rb.AddForce(currentRightVectorOf_ballToStumpsVector * windForceMultiplier * GameController.Instance.globalData.windSpeedForce);
            }
        }

        /// <summary>
        /// Uses the range equation v = sqrt(R·g / sin 2θ) with g taken as 10 and R as the distance
        /// from the world origin. θ grows linearly with distance up to maxProjectileAngle. For
        /// example, with maxProjectileAngle 45, maxDistanceFromStumps 20 and distance 10: angle =
        /// 0.25, θ = 22.5°, sin 45° ≈ 0.707, v ≈ sqrt(141.4) ≈ 11.9. A swipe of a quarter of the
        /// screen height then adds 0.25 × verticalOffsetMultiplier.
        /// </summary>
        float GetVelocity()
        {
            float distance = Vector3.Distance(transform.position, Vector3.zero);
            float angle = (distance * (playerInputData.maxProjectileAngle / 90f) / playerInputData.maxDistanceFromStumps);
            float velocity = Mathf.Sqrt((distance * 10) / Mathf.Sin(2 * Mathf.Deg2Rad * angle * 90f));
            float swipeDistance = finalTouchPos.y - initialTouchPos.y;
            float verticalOffset = (swipeDistance / Screen.height) * playerInputData.verticalOffsetMultiplier;
            return velocity + verticalOffset;
        }

        Vector3 GetProjectileAngle()
        {
            // The release point is projected 120 units into the scene and normalized, giving a
            // direction from the origin toward where the finger lifted.
            Vector3 middle = Camera.main.ScreenToWorldPoint(new Vector3(finalTouchPos.x, finalTouchPos.y, 120)).normalized;
            float distance = Vector3.Distance(transform.position, Vector3.zero);
            middle.y = (distance * (playerInputData.maxProjectileAngle / 90f) / playerInputData.maxDistanceFromStumps);
            middle.y = 0; // We dont need any y movement so setting up y=0
            return middle;
        }

        /// <summary>
        /// Only the first bail or stump contact of a throw is reported. Any collision, even a
        /// non-stump one, clears isBallThrown, which stops the fast spin and CameraController's
        /// follow.
        /// </summary>
        private void OnCollisionEnter(Collision col)
        {
            if (!isBallCollided)
            {
                isBallThrown = false;
                if (col.collider.CompareTag("Bail"))
                {
                    GameController.Instance.HitStumps("Bail");
                    isBallCollided = true;
                }
                else if (col.collider.CompareTag("MiddleStump"))
                {
                    GameController.Instance.HitStumps("MiddleStump");
                    isBallCollided = true;
                }
                else if (col.collider.CompareTag("Stump"))
                {
                    GameController.Instance.HitStumps("Stump");
                    isBallCollided = true;
                }
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            // A miss counts only if no stump was hit and GameController has not already flagged a
            // miss.
            if (col.CompareTag("MissedCollider") && !isBallCollided && !GameController.Instance.isMissedStumps)
            {
                GameController.Instance.playerMissedTheStumps();
            }
        }

        public void SetWindSpeed(float windForceMultiplier)
        {
            this.windForceMultiplier = windForceMultiplier;
            isWindSpeed = true;
        }

        /// <summary>
        /// Call this before SetWindSpeed, since it clears isWindSpeed. The ball is made kinematic
        /// again so it waits at the new spot until thrown.
        /// </summary>
        public void SetNewPos(Vector3 position)
        {
            defaultTrail.enabled = false;
            rb.isKinematic = true;
            isBallTouched = false;
            isBallCollided = false;
            isSwipe = false;
            isWindSpeed = false;
            isBallThrown = false;
            this.transform.position = position;
            this.transform.rotation = Quaternion.Euler(0, 0, -30);
            selfCollider.radius = colliderRadius;
            BallMissDetector.Instance.setPosition();

            //Set the wind directionfor the new ball
            Vector3 direction = GameController.Instance.middleStump.position - transform.position; //It will point from the ball towards the stumps
            direction = new Vector3(direction.x, 0, direction.z); //We do not need the y direction to the projected as we will throw in horizontal axis only
            // Crossing the flat ball-to-stumps direction with down gives its horizontal right-hand
            // perpendicular. For example, direction (0,0,1) yields (1,0,0).
            currentRightVectorOf_ballToStumpsVector = Vector3.Cross(direction.normalized, new Vector3(0, -1, 0));
        }

        public void setFireModeParticleEffect(Transform effect)
        {
            //Clear available objects
            foreach(Transform tr in fireModeParticleEffectParent.GetComponentInChildren<Transform>())
            {
                Destroy(tr.gameObject);
            }

            //Instantiate new particles and parent it in the parent
            Transform fx = Instantiate(effect, Vector3.zero, Quaternion.identity, fireModeParticleEffectParent);
            fx.localPosition = Vector3.zero;
            fx.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Accessing .material gives this renderer its own material instance, so the texture swap
        /// affects only this ball.
        /// </summary>
        public void setTextureDefault()
        {
            GetComponent<MeshRenderer>().material.mainTexture = texture_default;
        }

        public void setTextureFor2x()
        {
            GetComponent<MeshRenderer>().material.mainTexture = texture_2x;
        }

        public void setTextureFor3x()
        {
            GetComponent<MeshRenderer>().material.mainTexture = texture_3x;
        }
    }
}
