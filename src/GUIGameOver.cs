/*
 * Shows a short end-of-game message over three Next presses and then loads GUILevelCompletes; the
 * back button skips straight there once the screen has settled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUIGameOver : GUIItemsManager
{
	public GUIItemButton    _OkButton;
	public GUIItemButton    _CancelButton;
	public GUIItemButton    _NextButton;
	public GUIItemText      _TextItem;

	/// <summary>
	/// Goes up on every selection while not exiting, whichever button was pressed, and drives the
	/// message steps below.
	/// </summary>
	private int             miIndex;

	// Use this for initialization
	void Start()
	{
		_TextItem.GetComponent <GUIText>().text =  "Yay !!! You\n have completed\nthe game";

		_NextButton.setDisabled (false);
		_OkButton.setDisabled (true);
		_CancelButton.setDisabled (true);

		Init();
	}

	public override void OnSelectedEvent(GUIItem item)
	{ 
		if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
			miIndex = miIndex + 1;
			if (item.name == "NextButton") 
			{
				// Presses 1 and 2 change the text, press 3 leaves for GUILevelCompletes, and later
				// presses fall to default and do nothing.
				switch (miIndex)
				{
				case 1:
					{
						_TextItem.GetComponent <GUIText> ().text = "But don't worry\nThere is more\nComing soon";
						break;
					}

				case 2:
					{
						_TextItem.GetComponent <GUIText> ().text = "Stay tuned\nfor more updates";
						break;
					}

				
				case 3:
					{
						_screenManager.LoadScreen("GUILevelCompletes");
						break;
					}

				default:
					break;
				}
			}
		}
	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			_screenManager.LoadScreen("GUILevelCompletes");
		}
	}
}
