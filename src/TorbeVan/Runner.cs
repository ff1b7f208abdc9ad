/*
 * Moves and animates a runner between two serialized positions. Reset places it at defaultPos and
 * picks a run time from the turn count, and speed is derived from that time. StartRunning then
 * lets Update move it each frame and switch once to the bending animation near the end of the run
 * time. Runout, StopRunning and ContinueRunning change the movement flag and the animation.
 */
using UnityEngine;
using System.Collections.Generic;
namespace TorbeVan
{
    public class Runner : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

       	[SerializeField] private Vector3 defaultPos;
		[SerializeField] private Vector3 targetPos;
		[SerializeField] private Animation anim;
		[SerializeField] private SkinnedMeshRenderer skinRend;
		[SerializeField] private List<Color> shirtColors = new List<Color>();
		#endregion

		#region PUBLIC_VARIABLES
		public Transform feetParticleEffect;
		#endregion

		#region PRIVATE_VARIABLES
		private bool isRunning;
		private bool isBending;
		[HideInInspector]
		public float timer;
		float currentTime;
		float distance;
		float speed;
		private enum RunnerState
		{
			Running,
			RunningBend,
			RunOut,
			Idle,
		}
		#endregion

		#region UNITY_CALLBACKS
		void Start ()
		{
			
		}
		
		void Update ()
		{
			if (isRunning) {
				// Moves along the local z axis only while world z is still at or beyond
				// targetPos.z, so movement stops once the runner passes that mark.
				if (transform.position.z >= targetPos.z) {
					transform.Translate (0, 0, speed*Time.deltaTime);
				}
			}
			// Switches once to the bend animation when the time since StartRunning exceeds timer
			// plus GameController.pauseTime minus one second; with timer 3 and pauseTime 2 that
			// happens after 4 seconds.
			if (isRunning && Time.time - currentTime > timer+GameController.Instance.pauseTime-1 && !isBending) {
				SetState (RunnerState.RunningBend);
				isBending = true;
			}
		}

		#endregion

		#region PUBLIC_METHODS
        public void ChangeShirtColor() 
        {
            // Random.Range with ints excludes the upper bound, so every color can be picked, and
            // an empty list throws.
            skinRend.material.color = shirtColors[Random.Range(0, shirtColors.Count)];
        }

        #endregion

        #region PRIVATE_METHODS
        private void SetState(RunnerState state) 
        {
            switch (state)
            {
                case RunnerState.Running:
                {
                    anim.CrossFade("Run");
                    break;
                }
                case RunnerState.RunningBend:
                {
                    anim.CrossFade("RunBend");
                        break;
                }
                case RunnerState.RunOut:
                {
                    anim.CrossFade("RunOut");
                    break;
                }
                case RunnerState.Idle:
                {
                    anim.Stop();
                    break;
                }

            }
        }
		#endregion

		public void StartIdleRunning () {
			feetParticleEffect.gameObject.SetActive (true);
			SetState (RunnerState.Running);
		}

		public void StartRunning () {
			feetParticleEffect.gameObject.SetActive (true);
			SetState (RunnerState.Running);
			isRunning = true;
			// Clears the bend flag and records the start time that Update measures against.
			isBending = false;
			currentTime = Time.time;
		}

		public void Runout () {
			feetParticleEffect.gameObject.SetActive (false);
			isRunning = false;
			SetState (RunnerState.RunOut);
		}

		public void StopRunning () {
			feetParticleEffect.gameObject.SetActive (false);
			isRunning = false;
			SetState (RunnerState.Idle);
		}
		public void ContinueRunning () {
			// Resumes with the animation that was active before, based on whether the bend has
			// already happened.
			if (!isBending) {
				SetState (RunnerState.Running);
			}else {
				SetState (RunnerState.RunningBend);
			}
			isRunning = true;
		}
		public void Reset (float turnCount = 0) {
			isRunning = false;
			transform.position = defaultPos;
			// Turns 0 to 10 use the configured timer, turns 11 to 20 a random time between 2.5 and
			// that timer, and later turns 2.4 to 2.8 seconds.
			if (turnCount == 0) {
				timer = GameController.Instance.playerInputData.timer;
			} else if (turnCount <= 10) {
				timer = GameController.Instance.playerInputData.timer;
			} else  if (turnCount <= 20)
			{
				timer = Random.Range (2.5f, GameController.Instance.playerInputData.timer);
			} else {
				timer = Random.Range (2.4f, 2.8f);
			}
			distance = Vector3.Distance (defaultPos, targetPos);
			// For a 20-unit path and a timer of 4, speed is 5 units per second.
			speed = distance / timer;
		}
		#region COROUTINES

		#endregion

	}
}
