/*
 * Runs the level selection screen. It shows the panels for the twenty-level and forty-level packs
 * and sends unlock taps to a confirm screen or to the store. Start registers SetUnlockLevels with
 * MenuHandler so the panels can be switched later, then sets them once from the current camera
 * page. A panel is shown only when its page flag is 1 and its own unlock flag is true. Unlocking
 * needs 4500 coins for the twenty-level pack and 9000 for the forty-level pack.
 */
using UnityEngine;

public class LevelSelectionGuiMag : GUIItemsManager
{
    public GameObject _TwentyLevels;
    public GameObject _FortyLevels;
    public GameObject FreeCoins;

    bool mbTwentUnlock = false;
    bool mbFortyUnlock = false;

    void Start()
    {
        Init();
        CustomCondition();

        // Each time this screen starts, the shared userdata becomes "Started", which replaces the
        // "GuiLevelSelection" value stored before the store opens.
        if (_screenManager.userdata != "Started")
        {
            _screenManager.userdata = "Started";
        }

        MenuHandler._instance.SetUnlockCallBack(new MenuHandler.ReciverLevelSelection(SetUnlockLevels));
        int CamPos = MenuHandler._instance.CurrentCamPage();
        // Page 0 calls (1, 0), which can show only the twenty-level panel. Page 1 calls (0, 1),
        // which can show only the forty-level panel. Any other page hides both panels.
        if (CamPos == 0)
        {
            SetUnlockLevels(1, 0);
        }
        else if (CamPos == 1)
        {
            SetUnlockLevels(0, 1);
        }
        else
        {
            SetUnlockLevels(0, 0);
        }
    }
    void CustomCondition()
    {
    }
    public void OnSubScreenSelectedEvent(GUIItem item)
    {
        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
    }

    /// <summary>
    /// Panels that are not assigned are skipped, so either one can be missing from the scene.
    /// </summary>
    public void SetUnlockLevels(int On1, int On2)
    {
        if (_TwentyLevels != null)
        {
            if (On1 == 1 && mbTwentUnlock)
            {
                _TwentyLevels.SetActive(true);
            }
            else
            {
                _TwentyLevels.SetActive(false);
            }
        }

        if (_FortyLevels != null)
        {
            if (On2 == 1 && mbFortyUnlock)
            {
                _FortyLevels.SetActive(true);
            }
            else
            {
                _FortyLevels.SetActive(false);
            }
        }
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            SoundManager.Instance.PlaySFX("Click");
            if (item.name == "Home")
            {
                _screenManager.LoadScreen("GuiMainMenu");
                MenuHandler._instance.SetPage(1, 0);
            }

            if (item.name == "UnlockLevel20")
            {
                int Curr = CurrencyHandler.Instance.Currency;
                if (Curr >= 4500)
                {
                    // With true, the shared GuiAreusure screen is told the twenty-level pack was
                    // chosen; the forty-level branch sets the same flag to false.
                    CommonClass.twentyLevelUnlock = true;
                    _screenManager.LoadScreen("GuiAreusure");
                }
                else
                {
                    // Before the store loads, this screen's name is stored in the shared userdata
                    // and the flag that keeps the camera position is set.
                    _screenManager.userdata = "GuiLevelSelection";
                    _screenManager.LoadScreen("GuiStore");
                    CommonClass.dontChangeCamPos = true;
                }
            }

            if (item.name == "UnlockLevel40")
            {
                int Curr = CurrencyHandler.Instance.Currency;
                if (Curr >= 9000)
                {
                    CommonClass.twentyLevelUnlock = false;
                    _screenManager.LoadScreen("GuiAreusure");
                }
                else
                {
                    _screenManager.userdata = "GuiLevelSelection";
                    _screenManager.LoadScreen("GuiStore");
                    CommonClass.dontChangeCamPos = true;
                }
            }
            if (item.name == "FreeCoins")
            {
            }
        }
    }

    /// <summary>
    /// Back does the same as Home: load the main menu and set page (1, 0).
    /// </summary>
    public override void OnBackButton(string pString)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            _screenManager.LoadScreen("GuiMainMenu");
            MenuHandler._instance.SetPage(1, 0);
        }
    }
}
