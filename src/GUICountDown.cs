/*
 * Plays a row of countdown items one after another and then resumes gameplay. Start calls Init and
 * starts the entry animation of the item at `index` 0 with CountCallBack as its callback. Each
 * callback exits the current item, advances `index` and starts the next item's entry animation
 * with the same callback. After the last item it sets time scale back to 1, resets paddle and ball
 * unless returning from pause, loads "GUIGameplay" and resumes sound.
 */
using UnityEngine;

public class GUICountDown : GUIItemsManager
{
	/// <summary>
	/// Position in `_itemsCount` of the item now animating; it only ever grows, and only
	/// CountCallBack advances it.
	/// </summary>
	private int index;

	public GUIItem[] _itemsCount = new GUIItem[0];

	private void Start()
	{
		Init();
		// With an empty array no animation starts, CountCallBack is never registered, and this
		// screen never loads gameplay.
		if (_itemsCount.Length > index)
		{
			_itemsCount[index].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(CountCallBack);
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
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && (bool)_screenManager)
		{
		}
	}

	public override void OnEntryAnimationCompleted()
	{
	}

	private void CountCallBack(GameObject obj)
	{
		// The finished item exits before `index` moves. With three items, the callbacks for items
		// 0 and 1 start items 1 and 2, and the third callback (`index` becomes 3) falls through to
		// resume play.
		_itemsCount[index].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
		index++;
		if (_itemsCount.Length > index)
		{
			_itemsCount[index].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(CountCallBack);
			return;
		}
		// Undoes the time scale of 0 that the pause paths set, so timed motion runs again.
		Time.timeScale = 1f;
		// A fresh start resets paddle and ball, while a return from pause keeps them where they
		// were.
		if (!CommonClass._backFromPause)
		{
			GUIHandler._instance.ResetPaddleAndBall();
		}
		_screenManager.LoadScreen("GUIGameplay");
		SoundManager.Instance.GameResumed();
		// Cleared last, so the next countdown resets paddle and ball unless the flag is set again.
		CommonClass._backFromPause = false;
	}

	public override void OnExitAnimationCompleted()
	{
	}

	private void OnApplicationPause()
	{
		// Input is turned off before the pause screen loads; time is frozen with scale 0, and the
		// level state and session are marked paused.
		GUIHandler._instance.SetPaddleBallInputs(false);
		_screenManager.LoadScreen("GUIPause");
		Time.timeScale = 0f;
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
		Session.Instance.PauseSession();
	}
}
