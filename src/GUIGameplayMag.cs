/*
 * In-game HUD screen that sends the player to the "GUIPause" screen. The Pause item, the back
 * button and both OnApplicationPause methods do this the same way: load the pause screen, set time
 * scale to 0 and set the level state to Pause. Start first reads the screen shape to set a banner
 * flag, then calls Init.
 */
using UnityEngine;

public class GUIGameplayMag : GUIItemsManager
{
	public GUIText _TotalTime;

	/// <summary>
	/// Set only in Start and not read anywhere in this class.
	/// </summary>
	private bool mbIsTopBannerAdsDisplay;

	private void Start()
	{
		// The ratio is inverted to height over width. For 1080x1920 that gives 1920/1080 ≈ 1.78,
		// so the flag is set; for 2048x1536 it gives 0.75, so the flag stays false.
		float screenRatio = (float)Screen.width / Screen.height;
		screenRatio = 1f / screenRatio;
		if (screenRatio >= 1.5f)
		{
			mbIsTopBannerAdsDisplay = true;
		}
		Init();
	}

	public void OnSubScreenSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
		{
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && (bool)_screenManager)
		{
			SoundManager.Instance.PlaySFX("Click");
			// Items are matched by GameObject name. Unlike the other pause paths here, this one
			// does not turn off paddle and ball input.
			if (item.name == "Pause")
			{
				_screenManager.LoadScreen("GUIPause");
				Time.timeScale = 0f;
				DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
				Session.Instance.PauseSession();
			}
		}
	}

	public override void OnExitAnimationCompleted()
	{
	}

	/// <summary>
	/// The `pause` argument is ignored, so every call, with true or false, lands on the pause
	/// screen with time frozen.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		GUIHandler._instance.SetPaddleBallInputs(false);
		_screenManager.LoadScreen("GUIPause");
		Time.timeScale = 0f;
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
		Session.Instance.PauseSession();
	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			GUIHandler._instance.SetPaddleBallInputs(false);
			_screenManager.LoadScreen("GUIPause");
			Time.timeScale = 0f;
			DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
			Session.Instance.PauseSession();
		}
	}

	/// <summary>
	/// Does the same steps as the overload above, except that it does not call PauseSession.
	/// </summary>
	private void OnApplicationPause()
	{
		GUIHandler._instance.SetPaddleBallInputs(false);
		_screenManager.LoadScreen("GUIPause");
		Time.timeScale = 0f;
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
	}
}
