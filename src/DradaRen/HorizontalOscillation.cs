using UnityEngine;


namespace DradaRen
{
	public class HorizontalOscillation : MonoBehaviour
	{

		[SerializeField]private float oscillationLength = 4f;
		[SerializeField]private float oscillationSpeed = 4f;

		float oscillationLengthHalf;

		// Use this for initialization
		void Start ()
		{
			oscillationLengthHalf = oscillationLength *0.5f;
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (GameManager.instance.isGamePaused == true)
				return;

			// PingPong runs from 0 to length, and subtracting half centres it at -2..2 with
			// defaults. That value is added as a step every frame.
			transform.Translate (Mathf.PingPong (Time.time * oscillationSpeed, oscillationLength) - oscillationLengthHalf, 0f, 0f);
		}
	}
}
