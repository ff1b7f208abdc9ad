/*
 * Moves an object back and forth between two local positions without end, and picks a new random
 * speed for each leg.
 */
using UnityEngine;
namespace TorbeVan
{
    public class ToFroLerp : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

        [SerializeField] private Vector3 startPos;
		[SerializeField] private Vector3 targetPos;
		[SerializeField] private float lerpSpeedMin;
		[SerializeField] private float lerpSpeedMax;
		private float lerpSpeed;
		private float fraction;
		#endregion

		#region UNITY_CALLBACKS
		void Start ()
		{
			lerpSpeed = Random.Range (lerpSpeedMin, lerpSpeedMax);
			transform.localPosition = startPos;
		}
		
		void Update ()
		{
			if (fraction < 1) {
				// With lerpSpeed 0.5 a leg takes about 2 seconds; once fraction reaches 1, the
				// next frame swaps the endpoints and resets it instead of moving.
				fraction += Time.deltaTime * lerpSpeed;
				transform.localPosition = Vector3.Lerp (startPos, targetPos, fraction);
			}else{
				SwapPos ();
			}
			
		}

		#endregion

		#region PUBLIC_METHODS

		#endregion

		#region PRIVATE_METHODS
		void SwapPos () {
			var temp = startPos;
			startPos = targetPos;
			targetPos = temp;
			lerpSpeed = Random.Range (lerpSpeedMin, lerpSpeedMax);
			fraction = 0;
		}
		#endregion

		#region COROUTINES

		#endregion

	}
}
