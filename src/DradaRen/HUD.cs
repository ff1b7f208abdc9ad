/*
 * In-game overlay that shows the score and plays a collected-text animation at a given position.
 * Its callbacks pass pause and touch input on to the game manager and the player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DradaRen
{
	public class HUD : MonoBehaviour
	{

		public Text textScore;

		public Animator coinCollectedText;

		// Use this for initialization
		void Start ()
		{

		}



		public void setScore (float score)
		{
			textScore.text = score.ToString ();
		}

		public void playScoreCollectedText (Vector3 pos, float score = 0f)
		{
			coinCollectedText.transform.position = pos;
			coinCollectedText.SetTrigger ("play");
		}

		public void callback_pause ()
		{
			GameManager.instance.setPauseScreenState (true);
		}

		public void callback_touchArea ()
		{
			GameManager.instance.player.checkOnTouch ();
		}
	}
}
