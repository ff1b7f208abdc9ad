/*
 * Walks the in-game tutorial through seven Next presses, changing the text and playing entry and
 * exit animations on three hand pointers. It writes PlayerPrefs "Tutorial" = 1 at step 6, and
 * press 7 loads GUIGameplay. Skip and back set the same flag and load gameplay at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUITutorialGA1 : GUIItemsManager
{
	public GUIItemButton 	_OkButton;
	public GUIItemButton 	_CancelButton;
	public GUIItemButton 	_NextButton;
	public GUIItemText 		_TextItem;
	public GUIItem			HandAnimation1;
	public GUIItem			HandAnimation2;
	public GUIItem			HandAnimation3;

	/// <summary>
	/// Goes up on every selection handled while not exiting; only Next and Skip are acted on, but
	/// any other selection still moves the step count.
	/// </summary>
	private int miIndex;

	// Use this for initialization
	void Start()
	{
		_TextItem.GetComponent <GUIText>().text =  "Here we are\n....!!!";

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
				// Each step usually exits the previous hand and enters the next, so the pointers
				// show one at a time from press 1 to press 3.
				switch (miIndex) {
				case 1:
					{
						_TextItem.GetComponent <GUIText> ().text = "All you have\nto do is use\nthis paddle";
						HandAnimation1.GetComponent<MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
						break;
					}

				case 2:
					{
						_TextItem.GetComponent <GUIText> ().text = "Launch the ball\nin the direction\nyou need";
						HandAnimation1.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack (null);
						HandAnimation2.GetComponent<MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
						break;
					}

				case 3:
					{
						_TextItem.GetComponent <GUIText> ().text = "And hit all\nthese objects";
						HandAnimation2.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack (null);
						HandAnimation3.GetComponent<MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
						break;
					}

				case 4:
					{
						_TextItem.GetComponent <GUIText> ().text = "Some objects\nhave magic\nin them";
						HandAnimation3.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack (null);
						break;
					}

				case 5:
					{
						_TextItem.GetComponent <GUIText> ().text = "Collect them to\nactivate interesting\nAbilities";
						HandAnimation3.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack (null);
						break;
					}

				case 6:
					{
						_TextItem.GetComponent <GUIText> ().text = "Do well and\nget rewarded";
						// Set one step before leaving, so the tutorial counts as seen even if the
						// player leaves before the final press.
						PlayerPrefs.SetInt("Tutorial", 1);
						HandAnimation3.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack (null);
						break;
					}
					

				case 7:
					{
						// Press 7 ends the tutorial; later presses fall to default and do nothing.
						_screenManager.LoadScreen("GUIGameplay");
						break;
					}

				default:
					break;
				}
			}
			else if (item.name == "SkipButton")
			{
				// Skip shares the ending with step 7 but writes the flag first, since it can come
				// before step 6.
				PlayerPrefs.SetInt("Tutorial", 1);
				_screenManager.LoadScreen ("GUIGameplay");
			}
		}
	}

	public override void OnBackButton(string pString)
	{
		// Acts only once settled and with a manager assigned, and behaves exactly like Skip.
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			PlayerPrefs.SetInt("Tutorial", 1);

			_screenManager.LoadScreen ("GUIGameplay");
		}
	}
}
