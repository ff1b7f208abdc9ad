/*
 * Screen that calls Init and plays the entry animation of `HandAnimation2` with no callback. Its
 * selection handlers do nothing, so it only displays.
 */
using UnityEngine;

public class GuiEmpty : GUIItemsManager
{
	public GUIItemText[] _TextObjectArray;

	public GUIItem HandAnimation2;

	private void Start()
	{
		Init();
		HandAnimation2.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
	}

	public void OnSubScreenSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
		{
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled || !_screenManager)
		{
		}
	}
}
