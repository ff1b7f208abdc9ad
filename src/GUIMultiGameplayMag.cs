/*
 * HUD screen whose only active item is "Pause". That item plays a click, shows the loading screen
 * and loads the "LevelSelection" scene, so play ends instead of pausing.
 */
using UnityEngine;

public class GUIMultiGameplayMag : GUIItemsManager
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
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && (bool)_screenManager)
		{
			SoundManager.Instance.PlaySFX("Click");
			if (item.name == "Pause")
			{
				Debug.Log("Pause");
				GUIHandler._instance.SetLoadingScreenActive(true);
				Application.LoadLevel("LevelSelection");
			}
		}
	}
}
