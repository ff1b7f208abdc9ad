/*
 * Runs the game-over screen. When enabled, it hides the HUD, sets the global game state to
 * GAME_OVER, publishes itself through the static Instance and fills its score texts from the game
 * manager. Restart and home both play a click sound and reload the in-game scene. Home also raises
 * the menu flag first. The leaderboard and sharing handlers only play the sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DradaRen
{
	public class GameOverLayer : MonoBehaviour
	{

		public Button fbBtn;
	
		public Button nativeShareBtn;
		public Sprite nativeShareImg_Android;

		public Text txt_scoreWithoutStars;
		public Text txt_LevelScore;
		public Text txt_distance;
		public Text txt_starBonus;
		public Text txt_total;

		public Text txt_mplMessage;

		public Transform popup_twitted;
		int levelScore;

		public static GameOverLayer Instance;

		private int testCounter;

		void OnEnable ()
		{
			GameManager.instance.hudLayer.gameObject.SetActive (false);

			GlobalClass.currentGameState = GAME_STATE.GAME_OVER;

			Instance = this;
		
			// The level score is the player's total distance cut to an int and counts as including
			// the star bonus. For example, a distance of 150.7 gives 150. With 3 stars at a bonus
			// of 10, scoreWithoutStars is 120, shown as "Distance : 120 M" and "Star Bonus : 30".
			levelScore = (int)GameManager.instance.player.totalDistanceTravelled;
		
			int scoreWithoutStars = levelScore - (GameManager.instance.starCollectedBonus * GameManager.instance.mpl_numberOfStarsCollected);
			txt_scoreWithoutStars.text = scoreWithoutStars + " M" + " + " + GameManager.instance.mpl_numberOfStarsCollected + " x " + GameManager.instance.starCollectedBonus + "(";
			txt_LevelScore.text = levelScore + " M";
			txt_distance.text = "Distance : " + (scoreWithoutStars) + " M";
			txt_starBonus.text = "Star Bonus : " + (GameManager.instance.starCollectedBonus * GameManager.instance.mpl_numberOfStarsCollected);
		
			txt_total.text = "Total : " + (levelScore);
		}

		public void setMPLReasonAndMessage (string message, Session.DALVORIXGameEndReason reasonEnumValue)
		{
			txt_mplMessage.text = message;
		}

		public void restartGame ()
		{
			AudioGlobal.Instance.playBtnSound ();

            SceneLoader.LoadScene_Ingame();
		}

		public void gotoHome ()
		{
			AudioGlobal.Instance.playBtnSound ();

			// gotoHome differs from restartGame only by this static flag, which keeps its value
			// across the scene reload.
			Globals.shouldShowMenuLayer = true;
            SceneLoader.LoadScene_Ingame();
		}

		public void showLeaderboard ()
		{
			AudioGlobal.Instance.playBtnSound ();
		}

		public void share_Twitter ()
		{
			AudioGlobal.Instance.playBtnSound ();
		}

		public void showPopup_twitted ()
		{
			popup_twitted.gameObject.SetActive (true);
		
			Image popUpBG = popup_twitted.GetComponent<Image> ();

			// The first call makes the image fully opaque at once. The second fades it out over
			// one second regardless of time scale.
			popUpBG.CrossFadeAlpha (1f, 0f, true);
			popUpBG.CrossFadeAlpha (0f, 1f, true);
		}

		public void share_Facebook ()
		{
			AudioGlobal.Instance.playBtnSound ();
		}

		public void nativeShare ()
		{
		
		}

		string getShareText ()
		{
			string shareText = "I just scored " + levelScore + " in #FlipsterGame - Can you beat me? @calmerogames";
		
			shareText = "I just scored " + levelScore + " in #FlipsterGame - Can you beat me? @calmerogames http://flipster.example/ios";

			return shareText;
		}

		public void checkTaps ()
		{
		}
	}
}
