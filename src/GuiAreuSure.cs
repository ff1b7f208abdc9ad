/*
 * Confirmation screen whose answers depend on `CommonClass._AppQuit`. When that flag is set, Yes
 * does nothing, and No or back clears the flag and goes to "GuiMainMenu". Otherwise Yes unlocks 20
 * or 40 levels, chosen by `twentyLevelUnlock`, and opens level selection, while No or back open
 * level selection without unlocking.
 */
using UnityEngine;

public class GuiAreuSure : GUIItemsManager
{
	private void Start()
	{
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
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled || !(_screenManager != null))
		{
			return;
		}
		SoundManager.Instance.PlaySFX("Click");
		if (item.name == "Yes")
		{
			if (CommonClass._AppQuit)
			{
			}
			else
			{
				if (CommonClass.twentyLevelUnlock)
				{
					MenuHandler._instance.Unlock20Levels();
				}
				else
				{
					MenuHandler._instance.Unlock40Levels();
				}
				_screenManager.LoadScreen("GuiLevelSelection");
			}
		}
		else if (item.name == "No")
		{
			if (CommonClass._AppQuit)
			{
				// Clearing the flag makes the next visit take the level-unlock branch unless the
				// flag is set again.
				CommonClass._AppQuit = false;
				_screenManager.LoadScreen("GuiMainMenu");
			}
			else
			{
				_screenManager.LoadScreen("GuiLevelSelection");
			}
		}
	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && (bool)_screenManager)
		{
			if (CommonClass._AppQuit)
			{
				CommonClass._AppQuit = false;
				_screenManager.LoadScreen("GuiMainMenu");
			}
			else
			{
				_screenManager.LoadScreen("GuiLevelSelection");
			}
		}
	}
}
