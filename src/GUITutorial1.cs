/*
 * Runs the first tutorial as a dialogue whose steps follow miIndex. One early step is answered
 * with Ok or the item named "NoButton", and later steps move the hand animations. The
 * "CollectedFirstGift" key, which GUITutorial2 sets, decides whether step 6 jumps to GUITutorial2.
 * Every early exit writes PlayerPrefs "Tutorial" = 1 and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUITutorial1 : GUIItemsManager
{
    public GUIItemButton 	_OkButton;
    public GUIItemButton 	_CancelButton;
    public GUIItemButton 	_NextButton;
    public GUIItemText 		_TextItem;
	public GUIItem			HandAnimation1;
	public GUIItem			HandAnimation2;
	public GUIItem			HandAnimation3;

    /// <summary>
    /// Goes up on every handled press of any button, so Next steps 3 to 7 line up only when Ok was
    /// the second press.
    /// </summary>
    private int miIndex;

    // Use this for initialization
    void Start()
    {
		_TextItem.GetComponent <GUIText>().text =  "Hi There I'm\nFoxy";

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
				// Press 1 swaps Next for Ok and Cancel; case 2 is absent here because the second
				// press is expected to be Ok.
				switch (miIndex) {
				case 1:
					{
						_TextItem.GetComponent <GUIText> ().text = "You look like\nyou could use\na little help";
						_OkButton.setDisabled (false);
						_CancelButton.setDisabled (false);
						_NextButton.setDisabled (true);
						break;
					}

				case 3:
					{
						_TextItem.GetComponent <GUIText> ().text = "Seems like you\nalready\nhad some on you";
						HandAnimation1.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack(null);
						break;
					}

				case 4:
					{
						_TextItem.GetComponent <GUIText> ().text = "You get a\ngift and some\ncoins every hour";
						HandAnimation1.GetComponent<MenuItemExitAnim> ().beginAnimationWithCallBack(null);
						HandAnimation2.GetComponent<MenuItemEntryAnim> ().beginAnimationWithCallBack(null);
						break;
					}

				case 5:
					{
						_TextItem.GetComponent <GUIText> ().text = "This alarm rings\nwhen you get\na gift";
						break;
					}
					
				case 6:
					{
						// With the key present, the first gift was already collected, so the
						// tutorial skips to GUITutorial2; otherwise it prompts the player and the
						// next press loads GuiEmpty.
						if(!PlayerPrefs.HasKey("CollectedFirstGift"))
						{
						     _TextItem.GetComponent <GUIText> ().text = "Go ahead\ntry it out now";
						}
						else
						{
							_screenManager.LoadScreen("GUITutorial2");
						}
						break;
					}

				case 7:
					{
						_screenManager.LoadScreen("GuiEmpty");
						break;
					}
				
				default:
					break;
				}
            }
			else if (item.name == "OkButton")
			{
				// Ok counts only as the second press; it restores Next and shows the first hand
				// animation. At any other step it just advances miIndex.
				switch(miIndex)
				{
				case 2:
					{
						_TextItem.GetComponent <GUIText>().text =  "This shows the\ncoins you have\ncollected so far";
						_OkButton.setDisabled(true);
						_CancelButton.setDisabled(true);
						_NextButton.setDisabled(false);
						HandAnimation1.GetComponent<MenuItemEntryAnim> ().beginAnimationWithCallBack(null);
						break;
					}
				}


			}
			else if (item.name == "NoButton")
			{
				// Both branches do the same thing: mark the tutorial as seen and go to the menu,
				// whatever the step.
				switch(miIndex)
				{
				case 2:
					{
						
						PlayerPrefs.SetInt("Tutorial", 1);
						_screenManager.LoadScreen ("GuiMainMenu");
						break;
					}

				default:
					{
						PlayerPrefs.SetInt("Tutorial", 1);
						_screenManager.LoadScreen ("GuiMainMenu");
						break;
					}
				}
			}
			else if (item.name == "SkipButton")
			{
				// Skip, the item named "NoButton" and back all write the same "Tutorial" flag
				// before leaving.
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
