/*
 * Drives the menus and HUD through a match: the opening countdown, the start tween that spawns the
 * first piece, pause with a timed resume, the game-over screen and restart. It shares state with
 * the game through TSHelper flags such as isGameOver and isPaused, which other managers read. Most
 * transitions run in LeanTween callbacks, so their effects land after the tween delays.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class TSUIManager : MonoBehaviour
{
	public static TSUIManager Instance;

	public Text scoreText;

	public Text finalScoreText;

	public Text gameOverReasonText;

	public Text blastScoreText;

	public Text multiplierText;

	public Text countdownText;

	public Text hudCountdownText;

	public Text remainingTimeText;

	public CanvasGroup pauseMenu;

	public CanvasGroup MainMenu;

	public CanvasGroup hud;

	public CanvasGroup gameOverMenu;

	/// <summary>
	/// A System.Timers.Timer keeps ticking while Time.timeScale is 0, so the resume countdown can
	/// run during a pause.
	/// </summary>
	private Timer hudCountdownTimer;

	private const int hudCountdownTime = 3;

	private int currentHUDCountdownTime;

	/// <summary>
	/// Stays true until the delayed call in StartGame shows the HUD; a pause before then resumes
	/// without the three-second countdown.
	/// </summary>
	private bool isStartCountdown = true;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		hudCountdownTimer = new Timer(1000.0);
		currentHUDCountdownTime = hudCountdownTime;
		hudCountdownTimer.Elapsed += HandleHUDCountdownTimer;
		StartCoroutine(BeginCountdown());
	}

	private System.Collections.IEnumerator BeginCountdown()
	{
		for (int i = 3; i > 0; i--)
		{
			countdownText.text = i.ToString();
			yield return new WaitForSeconds(1f);
			// Checked after each one-second wait, so a game that ends during the countdown skips
			// the remaining numbers, and StartGame then skips spawning.
			if (TSHelper.isGameOver)
			{
				break;
			}
		}
		StartGame();
	}

	private void Update()
	{
		if (TSHelper.isPaused)
		{
			remainingTimeText.text = "Time Left : " + Session.Instance.remainingPauseTime;
			hudCountdownText.text = currentHUDCountdownTime.ToString();
			// The Elapsed handler only decrements the count; Update polls it and, at zero, hides
			// the countdown and resumes play.
			if (currentHUDCountdownTime <= 0)
			{
				DeActivateResumeCountdown();
			}
		}
	}

	public void StartGame()
	{
		TSSoundManager.Instance.PlaySFX(SFX.button);
		TSGameManager.Instance.score = 0;
		LeanTween.alphaCanvas(MainMenu, 0f, 1f);
		Camera.main.GetComponent<TSCameraScript>().GameStartTween();
		MainMenu.interactable = false;
		if (!TSHelper.isGameOver)
		{
			// The spawn runs after two seconds, when the one-second menu fade has finished;
			// isGameOver is checked again inside because the game can end during that wait.
			LeanTween.delayedCall(2f, (System.Action)delegate
			{
				MainMenu.gameObject.SetActive(false);
				if (!TSHelper.isGameOver)
				{
					isStartCountdown = false;
					hud.gameObject.SetActive(true);
					hud.interactable = true;
					TSPuzzleManager.Instance.Spawn();
					TSInputManager.Instance.canInput = true;
					TimerScript.Instance.EnableTimer();
				}
			});
		}
	}

	public void GameOver(Session.DALVORIXGameEndReason gameEndReason, string message)
	{
		// Only a height loss submits a result here; this method does not submit a result for any
		// other end reason.
		if (gameEndReason == Session.DALVORIXGameEndReason.OUT_OF_LIVES)
		{
			TSMPLHelper.Instance.SubmitResult(Session.DALVORIXGameEndReason.OUT_OF_LIVES);
		}
		TSHelper.isGameOver = true;
		if (TSPuzzleManager.Instance.currentPattern != null)
		{
			TSPuzzleManager.Instance.currentPattern.GetComponent<TSPattern>().GameOver();
		}
		TSGameManager.Instance.SetShadowState(isActive: false);
		TSGameManager.Instance.SetWarningState(isActive: false);
		finalScoreText.gameObject.SetActive(true);
		gameOverReasonText.gameObject.SetActive(true);
		hud.gameObject.SetActive(false);
		TSInputManager.Instance.canInput = false;
		Camera.main.GetComponent<TSCameraScript>().GameOverTween();
		gameOverMenu.alpha = 0f;
		finalScoreText.text = TSHelper.score.ToString();
		gameOverReasonText.text = message;
		LeanTween.textAlpha(finalScoreText.rectTransform, 1f, 3f);
		LeanTween.textAlpha(gameOverReasonText.rectTransform, 1f, 3f);
		// The menu appears after 5.1 seconds, once the 3-second text fades are done, and becomes
		// clickable only when its own 2-second fade ends.
		LeanTween.delayedCall(5.1f, (System.Action)delegate
		{
			gameOverMenu.gameObject.SetActive(true);
			LeanTween.alphaCanvas(gameOverMenu, 1f, 2f).setOnComplete((System.Action)delegate
			{
				gameOverMenu.interactable = true;
			});
		});
		RotatePlane();
	}

	public void Restart()
	{
		TSSoundManager.Instance.PlaySFX(SFX.button);
		TSGameManager.Instance.ResetGame();
		gameOverMenu.interactable = false;
		LeanTween.textAlpha(finalScoreText.rectTransform, 0f, 1f);
		LeanTween.textAlpha(gameOverReasonText.rectTransform, 0f, 1f);
		LeanTween.alphaCanvas(gameOverMenu, 0f, 1f).setOnComplete((System.Action)delegate
		{
			MainMenu.alpha = 0f;
			MainMenu.gameObject.SetActive(true);
			gameOverMenu.gameObject.SetActive(false);
			finalScoreText.gameObject.SetActive(false);
			gameOverReasonText.gameObject.SetActive(false);
			// isGameOver is cleared only after the 1-second fade-out, together with showing the
			// main menu again.
			TSHelper.isGameOver = false;
			LeanTween.alphaCanvas(MainMenu, 1f, 1f).setOnComplete((System.Action)delegate
			{
				MainMenu.interactable = true;
			});
		});
	}

	private void RotatePlane()
	{
		float rot = TSGameManager.Instance.Plane.eulerAngles.y;
		// Spins the plane one full turn from its current angle over 5 seconds, so it ends where it
		// started.
		LeanTween.value(0f, 360f, 5f).setOnUpdate(delegate(float val)
		{
			TSGameManager.Instance.Plane.eulerAngles = Vector3.up * (rot + val);
		}).setEaseInOutCubic();
	}

	public void UpdateScore()
	{
		scoreText.text = TSHelper.score.ToString();
	}

	public void ActivateResumeCountdown()
	{
		if (isStartCountdown)
		{
			Resume();
		}
		else
		{
			currentHUDCountdownTime = hudCountdownTime;
			hudCountdownText.gameObject.SetActive(true);
			hudCountdownTimer.Start();
		}
		pauseMenu.gameObject.SetActive(false);
		TSMPLHelper.Instance.ResumeSession();
	}

	private void HandleHUDCountdownTimer(object sender, System.EventArgs e)
	{
		currentHUDCountdownTime--;
	}

	private void DeActivateResumeCountdown()
	{
		hudCountdownText.gameObject.SetActive(false);
		currentHUDCountdownTime = hudCountdownTime;
		hudCountdownTimer.Stop();
		Resume();
	}

	public void Pause()
	{
		Time.timeScale = 0f;
		TSSoundManager.Instance.PlaySFX(SFX.button);
		TSHelper.isPaused = true;
		TSMPLHelper.Instance.PauseSession();
		pauseMenu.gameObject.SetActive(true);
		hudCountdownText.gameObject.SetActive(false);
		currentHUDCountdownTime = hudCountdownTime;
		// Resetting and stopping the timer means a pause during a resume countdown starts the next
		// countdown from 3.
		hudCountdownTimer.Stop();
	}

	public void Resume()
	{
		Time.timeScale = 1f;
		TSSoundManager.Instance.PlaySFX(SFX.button);
		TSHelper.isPaused = false;
	}

	public void ShowMultiplier()
	{
		multiplierText.text = TSGameManager.Instance.multiplier + "X";
		LeanTween.alphaText(multiplierText.rectTransform, 1f, 0.25f).setOnComplete((System.Action)delegate
		{
			LeanTween.alphaText(multiplierText.rectTransform, 0f, 0.25f);
		});
		LeanTween.scale(multiplierText.rectTransform, Vector3.one * 2f, 0.5f).setOnComplete((System.Action)delegate
		{
			multiplierText.rectTransform.localScale = Vector3.one;
		});
	}

	public void ShowBlastScore()
	{
		// fallTween calls this before it increments the multiplier, so the text matches the 9
		// times multiplier just added to the score.
		blastScoreText.text = "+" + TSGameManager.Instance.multiplier * 9;
		LeanTween.alphaText(blastScoreText.rectTransform, 1f, 0.25f).setOnComplete((System.Action)delegate
		{
			LeanTween.alphaText(blastScoreText.rectTransform, 0f, 0.25f);
		});
		LeanTween.scale(blastScoreText.rectTransform, Vector3.one * 2f, 0.5f).setOnComplete((System.Action)delegate
		{
			blastScoreText.rectTransform.localScale = Vector3.one;
		});
	}

	public void Quit()
	{
		TSMPLHelper.Instance.Quit();
	}
}
