using UnityEngine;

/// <summary>
/// Shows one screen at a time by name: the current screen exits and the screen of that name is
/// made from its prefab under this object. Back (Escape) goes to the current screen.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public GameObject[] _Screens = new GameObject[0];
	public string _FirstScreen = string.Empty;

	public GUIItemsManager mcurGUIItemsManager;
	/// <summary>Free text the screens leave for each other, e.g. the screen to return to.</summary>
	public string userdata = string.Empty;

	private bool mbInputEnabled = true;
	private bool mbLoading;
	private string mPendingScreen;

	private void Start()
	{
		if (_FirstScreen != string.Empty && mcurGUIItemsManager == null)
		{
			LoadScreen(_FirstScreen);
		}
	}

	private void Update()
	{
		if (mbInputEnabled && mcurGUIItemsManager != null && Input.GetKeyDown(KeyCode.Escape))
		{
			mcurGUIItemsManager.OnBackButton(mcurGUIItemsManager.name);
		}
	}

	public bool InputEnabled
	{
		get { return mbInputEnabled; }
	}

	/// <summary>
	/// The current screen exits (a load asked for while it exits replaces the target), then the
	/// named screen is made.
	/// </summary>
	public void LoadScreen(string pName)
	{
		mPendingScreen = pName;
		if (mbLoading)
		{
			return;
		}
		mbLoading = true;
		GUIItemsManager old = mcurGUIItemsManager;
		if (old != null)
		{
			old.meState = GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Exiting;
			old.PlayExitAnimations();
			old.OnExitAnimationCompleted();
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
			mcurGUIItemsManager = null;
		}
		GameObject prefab = null;
		foreach (GameObject screen in _Screens)
		{
			if (screen != null && screen.name == mPendingScreen)
			{
				prefab = screen;
			}
		}
		mbLoading = false;
		if (prefab == null)
		{
			Debug.LogWarning("ScreenManager: no screen named " + mPendingScreen);
			return;
		}
		GameObject go = (GameObject)Instantiate(prefab, transform);
		go.name = prefab.name;
		mcurGUIItemsManager = go.GetComponent<GUIItemsManager>();
		if (mcurGUIItemsManager != null)
		{
			mcurGUIItemsManager._screenManager = this;
		}
	}

	public void EnableInput()
	{
		mbInputEnabled = true;
	}

	public void DisableInput()
	{
		mbInputEnabled = false;
	}

	/// <summary>Closes the current screen and shows none.</summary>
	public void closeScreenManager()
	{
		if (mcurGUIItemsManager != null)
		{
			mcurGUIItemsManager.meState = GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Exiting;
			Destroy(mcurGUIItemsManager.gameObject);
			mcurGUIItemsManager = null;
		}
	}
}
