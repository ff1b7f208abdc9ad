using UnityEngine;

/// <summary>The gift under the menu's tree: once the hourly timer has stopped, opens the gift screen.</summary>
public class gift : MonoBehaviour
{
	public ScreenManager _screenManager;

	public void GenerateGift()
	{
		_screenManager.LoadScreen("GuiGift");
	}
}
