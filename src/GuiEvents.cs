/*
 * Turns a click on its GameObject into a GameController event. Awake finds the scene's
 * GameController, and OnEnable records the controller's state each time the object is enabled. On
 * click, the component plays the generic sound through its AudioSource and then forwards its
 * configured guiEventType.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiEvents : MonoBehaviour
{

    /// <summary>
    /// Unity serializes enum fields by their integer value. Inserting or reordering members
    /// therefore changes which event already-configured buttons send.
    /// </summary>
    public enum GuiEventType
    {
        TapToStart
        , Pause
        , Resume
        , MainMenu
        , Options
        , Mission
        , Store
        , GameOver
        , Stats
        , PostScoreFB
        , IAP
        , CharacterStore
        , LeaderBoard
        , Ranking
        , ToPreviousState
        , Restart
        , DailyBonus
        , CharStoreToStart
        , BackMenuFromCharacterStore
        , BackMenuFromGameOver
        , Privacy
        , Continue
        , MissionReport
        , LikeFacebook
        , Unpause
        , IAPPopup
        , RemoveView
        , IAPPop
        , FBRanking
        , AddEnergy
        , Poke
        , Referral
    }

    public GuiEventType guiEventType;
    private GameController _gameController;
    private AudioClip audioClip;
    private GameController.gameState belongState;
    private List<UIViewType> belongsView;
    public bool isBackBtn;
    // Use this for initialization
    void Start()
    {
        audioClip = AudioContainer.getAudioClip("generic");

    }

    /// <summary>
    /// Needs an AudioSource on the same GameObject, or this throws. A missing clip only skips the
    /// sound; the event is still sent.
    /// </summary>
    void OnClick()
    {

        if (_gameController != null)
        {
            this.GetComponent<AudioSource>().clip = audioClip;
            if (this.GetComponent<AudioSource>().clip != null)
            {
                this.GetComponent<AudioSource>().Play();

            }

            _gameController.guiEvent(guiEventType);// send event to corresponding object
        }
    }


	/// <summary>
	/// Runs after this object's Awake, so the controller lookup is already done. With no
	/// GameController in the scene, this dereference throws.
	/// </summary>
	void OnEnable(){
		belongState = _gameController.currentGameState;
	}

    void Awake()
    {
        _gameController = (GameController)FindObjectOfType(typeof(GameController));
    }
}
