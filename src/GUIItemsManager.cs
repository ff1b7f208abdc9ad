using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen: Init finds the screen manager and plays the items' entry animations;
/// when all are done the screen is Settled and OnEntryAnimationCompleted runs. A clicked button
/// reaches OnSelectedEvent.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
	public enum eGUI_ITEMS_MANAGER_STATE
	{
		None,
		Entering,
		Settled,
		Exiting
	}

	public eGUI_ITEMS_MANAGER_STATE meState = eGUI_ITEMS_MANAGER_STATE.None;
	public ScreenManager _screenManager;

	private int miEntering;

	public void Init()
	{
		if (_screenManager == null)
		{
			_screenManager = GetComponentInParent<ScreenManager>();
		}
		meState = eGUI_ITEMS_MANAGER_STATE.Entering;
		List<MenuItemEntryAnim> anims = new List<MenuItemEntryAnim>();
		foreach (MenuItemEntryAnim anim in GetComponentsInChildren<MenuItemEntryAnim>())
		{
			if (anim._PlayOnInit)
			{
				anims.Add(anim);
			}
		}
		miEntering = anims.Count;
		if (miEntering == 0)
		{
			EntryDone();
			return;
		}
		foreach (MenuItemEntryAnim anim in anims)
		{
			anim.beginAnimationWithCallBack(ItemEntered);
		}
	}

	private void ItemEntered(GameObject item)
	{
		miEntering--;
		if (miEntering == 0 && meState == eGUI_ITEMS_MANAGER_STATE.Entering)
		{
			EntryDone();
		}
	}

	private void EntryDone()
	{
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
		OnEntryAnimationCompleted();
	}

	internal void PlayExitAnimations()
	{
		foreach (MenuItemExitAnim anim in GetComponentsInChildren<MenuItemExitAnim>())
		{
			GUIItemButton button = anim.GetComponent<GUIItemButton>();
			if (button != null && button.mbTab)
			{
				continue;
			}
			anim.beginAnimationWithCallBack(null);
		}
	}

	/// <summary>Called by a clicked GUIItemButton of this screen while input is on.</summary>
	internal void ItemClicked(GUIItem item)
	{
		if (_screenManager != null && !_screenManager.InputEnabled)
		{
			return;
		}
		OnSelectedEvent(item);
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}

	public virtual void OnBackButton(string pString)
	{
	}

	public virtual void OnEntryAnimationCompleted()
	{
	}

	public virtual void OnExitAnimationCompleted()
	{
	}

	public void EnableAllButtons()
	{
		foreach (GUIItemButton button in GetComponentsInChildren<GUIItemButton>(true))
		{
			button.setDisabled(false);
		}
	}

	public void DisableAllButtons()
	{
		foreach (GUIItemButton button in GetComponentsInChildren<GUIItemButton>(true))
		{
			button.setDisabled(true);
		}
	}

	/// <summary>Marks the named button as a tab: it stays in place when the screen exits.</summary>
	public void setAsTabButton(string pName)
	{
		foreach (GUIItemButton button in GetComponentsInChildren<GUIItemButton>(true))
		{
			if (button.name == pName)
			{
				button.mbTab = true;
			}
		}
	}
}
