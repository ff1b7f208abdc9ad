using UnityEngine;
using TorbeVan;

/// <summary>
/// A menu panel the canvas shows and hides as its state changes.
/// </summary>
public interface ICanvasUIListener
{
    void ShowMenu();
    void HideMenu();
}

/// <summary>
/// Holds the canvas state: shows the panel of the new state, hides the one of the old, and
/// forwards the in-game display calls to the play panel.
/// </summary>
public class CanvasUIController : MonoBehaviour
{
    public enum CanvasState { StartMenu, MainMenu, Playing, Pause, Gameover, Revive, GameModes, Settings, Shop }

    public static CanvasUIController Instance;

    public CanvasState canvasState;
    public MainMenuPanel mainMenu;
    public PlayMenuPanel playMenu;
    public PausePanel pauseMenu;
    public GameOverPanel gameOverMenu;

    void Awake()
    {
        Instance = this;
    }

    public void SetNewState(CanvasState newState)
    {
        MenuPanels oldPanel = PanelFor(canvasState), newPanel = PanelFor(newState);
        canvasState = newState;
        if (oldPanel != null && oldPanel != newPanel && oldPanel.gameObject.activeSelf)
        {
            ((ICanvasUIListener)oldPanel).HideMenu();
        }
        if (newPanel != null)
        {
            ((ICanvasUIListener)newPanel).ShowMenu();
        }
    }

    MenuPanels PanelFor(CanvasState state)
    {
        switch (state)
        {
            case CanvasState.MainMenu: return mainMenu;
            case CanvasState.Playing: return playMenu;
            case CanvasState.Pause: return pauseMenu;
            case CanvasState.Gameover: return gameOverMenu;
            default: return null;
        }
    }

    public void ShowTutorial() { playMenu.ShowTutorial(); }

    public void ShowHitText(int id) { playMenu.PlayHitTextAnim(id); }

    public void SetWindSpeed(bool isEnabled, int windSpeedValue) { playMenu.SetWindSpeed(isEnabled, windSpeedValue); }

    public void SetTargetTurn(int turn) { playMenu.SetTagetBalls(turn); }

    public void SetGameScore(int score) { playMenu.SetGameScore(score); }

    public void SetGameLives(int lives) { playMenu.SetLives(lives); }
}
