/*
 * Gameplay screen that stores itself in the static `instance` during Awake. Its "Pause" item turns
 * off paddle and ball input and loads scene index 1, leaving time scale unchanged.
 */
using UnityEngine;

public class GameplayMag : GUIItemsManager
{
	public static GameplayMag instance;

	private void Awake()
	{
		instance = this;
	}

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
			if (item.name == "Pause")
			{
				GUIHandler._instance.SetPaddleBallInputs(false);
				Application.LoadLevel(1);
			}
		}
	}
}
