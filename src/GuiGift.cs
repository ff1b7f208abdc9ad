/*
 * Gift screen. Start finds the WaitForBonus on the "TimeCountDown" object and records
 * "CollectedFirstGift". Play and back hide the gift box, apply its candy value, restart the timer,
 * then open "GUITutorial2" or the main menu depending on the "Tutorial" pref. FbShare grants a
 * one-time 1000 bonus and shares `giftName`, which EntryAniShare sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiGift : GUIItemsManager
{
	private WaitForBonus _timer;

	public GameObject _GiftBox;

	public GUIItem _Share;

	/// <summary>
	/// Starts as "Gifts" and is replaced by EntryAniShare; it becomes the share description.
	/// </summary>
	private string giftName = "Gifts";

	private void Start()
	{
		Init();
		// GameObject.Find returns null when no active object has that name, so "TimeCountDown"
		// must exist and be active when Start runs.
		_timer = GameObject.Find("TimeCountDown").GetComponent<WaitForBonus>();
		if (!PlayerPrefs.HasKey("CollectedFirstGift"))
		{
			PlayerPrefs.SetInt("CollectedFirstGift", 1);
		}
	}

	public void OnSubScreenSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
		{
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled || !(_screenManager != null))
		{
			return;
		}
		SoundManager.Instance.PlaySFX("Click");
		if (item.name == "Play")
		{
			// Only the Play path runs the share item's exit animation; back skips it.
			_Share.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
			_GiftBox.SetActive(false);
			_GiftBox.GetComponent<GiftBoxRandomGift>().SetCanyValueAfterPlay();
			_timer.ReStartTimer();
			// GetInt returns 0 for a missing key, so a player with no "Tutorial" value goes to the
			// tutorial.
			if (PlayerPrefs.GetInt("Tutorial") == 0)
			{
				_screenManager.LoadScreen("GUITutorial2");
			}
			else
			{
				_screenManager.LoadScreen("GuiMainMenu");
			}
		}
		else if (item.name == "FbShare")
		{
			// Uses the same key as the game-over screen, so the 1000 bonus is granted once across
			// both screens. Unlike there, no label is refreshed here.
			if (!PlayerPrefs.HasKey("ShareGame1KCandy"))
			{
				PlayerPrefs.SetInt("ShareGame1KCandy", 1);
				CurrencyHandler.Instance.AddCurrency(1000);
			}
			Share();
		}
	}

	public void EntryAniShare(string tGiftText)
	{
		giftName = tGiftText;
	}

	private void Share()
	{
		string link = "https://itunes.apple.com/us/app/brick-breaker-blitz/id815557617?ls=1&mt=8";
		string linkName = "Brick Breaker Blitz";
		string linkCaption = "Check out this cool Game on the AppStore!!";
		string linkDescription = giftName;
		FBKit.JSONObject jSONObject = new FBKit.JSONObject();
		jSONObject.AddField("link", link);
		jSONObject.AddField("linkName", linkName);
		jSONObject.AddField("linkCaption", linkCaption);
		jSONObject.AddField("linkDescription", linkDescription);
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.SHARE_ON_WALL, jSONObject.print(), ScoreSavedCallBack);
	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			_GiftBox.SetActive(false);
			_GiftBox.GetComponent<GiftBoxRandomGift>().SetCanyValueAfterPlay();
			_timer.ReStartTimer();
			if (PlayerPrefs.GetInt("Tutorial") == 0)
			{
				_screenManager.LoadScreen("GUITutorial2");
			}
			else
			{
				_screenManager.LoadScreen("GuiMainMenu");
			}
		}
	}

	/// <summary>
	/// Share replies are accepted and ignored.
	/// </summary>
	private void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
	{
	}
}
