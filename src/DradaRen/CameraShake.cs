using UnityEngine;

namespace DradaRen
{
	/// <summary>
	/// While enabled, jitters this transform around where it was when enabled (the camera under its
	/// panner during a speed boost), and puts it back when disabled.
	/// </summary>
	public class CameraShake : MonoBehaviour
	{
		public float shakeAmount = 0.1f;

		Vector3 originalPos;

		void OnEnable ()
		{
			originalPos = transform.localPosition;
		}

		void Update ()
		{
			transform.localPosition = originalPos + (Vector3)Random.insideUnitCircle * shakeAmount;
		}

		void OnDisable ()
		{
			transform.localPosition = originalPos;
		}
	}
}
