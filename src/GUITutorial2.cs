/*
 * Runs the second tutorial: it reports the first gift, sets "CollectedFirstGift" on first run,
 * then asks the player to start a game. The Ok or "NoButton" answer at press 3 sets
 * mbRequestDeclined, and Next at press 4 either starts level 1 or returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUITutorial2 : GUIItemsManager
{
	public GUIItemButton 	_OkButton;
	public GUIItemButton 	_CancelButton;
	public GUIItemButton 	_NextButton;
	public GUIItemText 		_TextItem;

	private int miIndex;
	/// <summary>
	/// Stays false unless "NoButton" is the third press; it picks the destination of the final
	/// Next.
	/// </summary>
	private bool mbRequestDeclined = false;

	// Use this for initialization
	void Start()
	{

		// Setting the key here is what makes GUITutorial1 step 6 jump straight to this screen on
		// later runs.
		if (!PlayerPrefs.HasKey ("CollectedFirstGift")) {
			_TextItem.GetComponent <GUIText> ().text = "Great you have\njust collected your\nfirst gift";
			PlayerPrefs.SetInt ("CollectedFirstGift", 1);
		
		} else {
				_TextItem.GetComponent <GUIText> ().text = "Looks like you've\nalready collected\nyour first gift";
		}



		_OkButton.setDisabled (true);
		_CancelButton.setDisabled (true);

		Init();
	}

	public override void OnSelectedEvent(GUIItem item)
	{ 
		if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
			miIndex = miIndex + 1;
			if (item.name == "NextButton") {
				// Press 2 swaps Next for Ok and Cancel; the third press must be Ok or "NoButton"
				// for press 4 to reach the exit case.
				switch (miIndex) {
				case 1:
					{
						_TextItem.GetComponent <GUIText> ().text = "And you've got\nsome coins as\nwell !!!";
						break;
					}

				case 2:
					{
						_TextItem.GetComponent <GUIText> ().text = "How about we\nPlay a game";
						_OkButton.setDisabled (false);
						_CancelButton.setDisabled (false);
						_NextButton.setDisabled (true);
						break;
					}

		

				case 4:
					{
						// Accepting sets level 1, closes this screen manager and hands control to
						// MenuHandler for gameplay; declining returns to the menu without writing
						// the "Tutorial" flag.
						if (!mbRequestDeclined) {
							CommonClass._LevelSelectedButton = 1;
							_screenManager.closeScreenManager();
							MenuHandler._instance.GoToGamePlay ();
						} else {
							_screenManager.LoadScreen("GuiMainMenu");
						}
						break;
					}

				default:
					break;
				}
			}
			else if (item.name == "OkButton")
			{
				switch (miIndex) {
				case 3:
					{
						mbRequestDeclined = false;
						_TextItem.GetComponent <GUIText> ().text = "Thats great\nI'm so excited";
						_OkButton.setDisabled (true);
						_CancelButton.setDisabled (true);
						_NextButton.setDisabled (false);
						break;
					}

				}

			}
			else if (item.name == "NoButton")
			{
				// Declining only changes text and flag here; the actual exit happens on the next
				// Next press.
				switch (miIndex) {
				case 3:
					{
						_TextItem.GetComponent <GUIText> ().text = "Alright I'll be\nwaiting there\nfor you";
						_OkButton.setDisabled (true);
						_CancelButton.setDisabled (true);
						_NextButton.setDisabled (false);
						mbRequestDeclined = true;
						break;
					}

				}

			}
			else if (item.name == "SkipButton")
			{
				// Skip and back mark the tutorial as seen, unlike the decline path.
				PlayerPrefs.SetInt("Tutorial", 1);
				_screenManager.LoadScreen ("GuiMainMenu");
			}
		}
	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			PlayerPrefs.SetInt("Tutorial", 1);
			_screenManager.LoadScreen ("GuiMainMenu");
		}
	}
}
