/*
 * Drives the in-game HUD. It builds the pause, score and game-over menus from prefabs shortly
 * after start, and runs the 3-2-1 countdown that releases the frozen player. Escape toggles pause
 * through NJGameManager session calls and NJPlayerManager pause and resume, and every resume ends
 * in a fresh countdown. PopScore shows floating score numbers from a reused pool, and
 * ShowGameOverMenu fills and animates the score panel. References to the prefab children are taken
 * by fixed child index, so the prefab hierarchies and this code must agree.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TORRORIX;

public class NJHUDManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other objects can reach this HUD by the time their Start runs.
    /// </summary>
    public static NJHUDManager Instance;

    //Prefabs
    public GameObject gameOverMenuPrefab;
    public GameObject pauseMenuPrefab;
    public GameObject scorePanelPrefab;

    //canvas
    public RectTransform canvas;
    public Image shieldTimer;
    public Button pauseBtn;

    //ScorePop
    public Transform ScorePopParent;

    //HUD
    public Text hud_scoreText;
    public Text hud_floorText;
    public Text countdownText;

    //Pause
    [HideInInspector]
    public Text scoreText;
    [HideInInspector]
    public Text hiscoreText;
    [HideInInspector]
    public Text pauseCountdownTimerText;
    [HideInInspector]
    public Text scorePanelMessageText;
    [HideInInspector]
    public GameObject blur;
    [HideInInspector]
    public GameObject pausePanel;
    [HideInInspector]
    public GameObject pauseMenu;
    [HideInInspector]
    public GameObject gameOverMenu;
    [HideInInspector]
    public GameObject scorePanel;
    [HideInInspector]
    public GameObject restart;

    /// <summary>
    /// Next number Countdown writes; it starts at 3 and the countdown ends once it drops below
    /// zero.
    /// </summary>
    private int countdownValue;

    /// <summary>
    /// True until the first countdown finishes; the pause button stays non-interactable until then.
    /// </summary>
    private bool isGameStart = true;

    /// <summary>
    /// Index of the next ScorePopParent child to reuse; it wraps modulo the child count.
    /// </summary>
    private int scorePopIndex;
    public Color scorePositiveColor;
    public Color scoreNegativeColor;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Stretches the blur overlay to the canvas size so it covers the whole HUD when shown.
        blur.GetComponent<RectTransform>().sizeDelta = canvas.sizeDelta;
        // The three menus are instantiated at 0.1 s, 0.2 s and 0.3 s; fields such as pauseMenu,
        // scoreText and restart stay unset until their call has run.
        LeanTween.delayedCall(0.1f, () =>
        {
            LoadPauseMenu();
        });
        LeanTween.delayedCall(0.2f, () =>
        {
            LoadScorePanel();
        });
        LeanTween.delayedCall(0.3f, () =>
        {
            LoadGameOverMenu();
        });

        // The opening countdown starts at once and does not wait for the menus.
        ShowGameStartCountdown();
    }

    void ShowGameStartCountdown()
    {
        // Freezes the player for the opening countdown; Countdown resumes the player and
        // re-enables the pause button when it ends.
        NJHelper.isPaused = true;
        Debug.Log("**** = " + NJPlayerManager.Instance);
        NJPlayerManager.Instance.Pause();
        StartCountdown();
        pauseBtn.interactable = false;
    }

    void LoadPauseMenu()
    {
        pauseMenu = Instantiate(pauseMenuPrefab, this.transform) as GameObject;
        pauseMenu.name = "PauseMenu";
        // Pause prefab children by index: 1 Resume, 2 Quit, 3 SFX toggle, 4 music toggle, 5 timer
        // text; reordering the prefab breaks these lookups and the tweens.
        pausePanel = pauseMenu.transform.GetChild(0).gameObject;

        pauseCountdownTimerText = pausePanel.transform.GetChild(5).GetComponent<Text>();

        pausePanel.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => Resume());
        pausePanel.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => Quit());
        pausePanel.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => NJSoundManager.Instance.ToggleSFX());
        pausePanel.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() => NJSoundManager.Instance.ToggleMusic());

        // The sound manager keeps these buttons so SetSoundState can show the current SFX and
        // music state on them.
        NJSoundManager.Instance.sfx_btn = pausePanel.transform.GetChild(3).GetComponent<Button>();
        NJSoundManager.Instance.music_btn = pausePanel.transform.GetChild(4).GetComponent<Button>();
        NJSoundManager.Instance.SetSoundState();
    }

    void LoadScorePanel()
    {
        scorePanel = Instantiate(scorePanelPrefab, this.transform) as GameObject;
        scorePanel.name = "ScorePanel";

        //Get ScoreScreen Text ref
        scoreText = scorePanel.transform.GetChild(0).GetComponent<Text>();
        //Get HiScoreScreen Text ref
        hiscoreText = scorePanel.transform.GetChild(1).GetComponent<Text>();
        //Get Score Panel Message
        scorePanelMessageText = scorePanel.transform.GetChild(2).GetComponent<Text>();
    }

    void LoadGameOverMenu()
    {
        gameOverMenu = Instantiate(gameOverMenuPrefab, this.transform) as GameObject;
        gameOverMenu.name = "GameOverMenu";
        // The restart button is the first child of the game-over menu's first child.
        restart = gameOverMenu.transform.GetChild(0).GetChild(0).gameObject;
        restart.GetComponent<Button>().onClick.AddListener(() => Restart(UI.GameOver));
    }

	void Update ()
    {
        if (!NJHelper.isGameOver)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape toggles pause based on whether the pause menu is showing; it is ignored
                // once the game is over.
                if (pauseMenu.activeSelf)
                {
                    Resume();
                }
                else
                {
                    Pause();
                }
            }
        }
	}

    public void Pause()
    {
        // Music drops to 0.1 while paused. Any running countdown is cancelled so it cannot resume
        // the player while the menu is open.
        NJSoundManager.Instance.ChangeMusicVolume(0.1f);
        
        StopCountDown();
        pauseMenu.SetActive(true);
        blur.SetActive(true);
        NJGameManager.Instance.PauseSession();
        PauseTween();
        NJPlayerManager.Instance.Pause();
    }

    public void Resume()
    {
        // Music returns to 0.2. The player stays frozen until the countdown started at the end of
        // ResumeTween runs out.
        NJSoundManager.Instance.ChangeMusicVolume(0.2f);
        
        NJGameManager.Instance.ResumeSession();
        ResumeTween();
    }

    public void UpdateRemainingPauseTime(int remainingTime)
    {
        // D2 pads to two digits, so 7 shows as "Time Left : 07".
        pauseCountdownTimerText.text = "Time Left : " + remainingTime.ToString("D2");
    }

    void PauseTween()
    {
        // Pops the panel pieces in 0.1 s steps, each a 0.25 s easeOutBack scale to full size:
        // child 0, then the timer, then Resume, then Quit and both sound buttons together.
        LeanTween.delayedCall(0.1f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(0).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.2f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(5).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.3f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(1).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.4f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(2).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(pausePanel.transform.GetChild(3).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(pausePanel.transform.GetChild(4).gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
    }

    void ResumeTween()
    {
        // Shrinks the pieces in the reverse order of PauseTween: sound buttons and Quit at 0.1 s,
        // Resume at 0.2 s, timer at 0.3 s, child 0 at 0.4 s.
        LeanTween.delayedCall(0.4f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(0).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.3f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(5).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.2f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(1).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.1f, () =>
        {
            LeanTween.scale(pausePanel.transform.GetChild(2).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(pausePanel.transform.GetChild(3).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(pausePanel.transform.GetChild(4).gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack);
        });
        // At 0.6 s the menu and blur are hidden and the countdown begins.
        LeanTween.delayedCall(0.6f, () =>
        {
            blur.SetActive(false);
            pauseMenu.SetActive(false);
            StartCountdown();
        });
    }

    void StartCountdown()
    {
        countdownValue = 3;
        // Countdown runs at once and then every second. Calls at 0, 1 and 2 s show 3, 2, 1. The
        // call at 3 s drops the value to -1, clears the text in the same call and resumes the
        // player.
        InvokeRepeating("Countdown", 0f, 1f);
    }

    void Countdown()
    {
        countdownText.text = countdownValue.ToString();
        countdownValue--;
        if (countdownValue < 0)
        {
            countdownText.text = string.Empty;
            NJPlayerManager.Instance.Resume();
            StopCountDown();

            if (isGameStart)
            {
                pauseBtn.interactable = true;
                isGameStart = false;
            }
        }
    }

    void StopCountDown()
    {
        // CancelInvoke matches by method name, so this string must stay equal to the Countdown
        // method's name.
        CancelInvoke("Countdown");
        countdownText.text = string.Empty;
    }

    public void Quit()
    {
        NJGameManager.Instance.Quit();
        print("Quit");
    }
    
	public void Restart(UI uiType)
    {
        // Reloads the Game scene.
        NJHelper.ChangeScene(Scenes.Game);
	}

    public void UpdateFloorText(int floor)
    {
        hud_floorText.text = "Floor: " + floor;
    }

    public void UpdateScoreText(int score)
    {
        hud_scoreText.text = "Score: " + score;
    }

    public void PopScore(int value)
    {
        bool isNegative = value < 0;

        // Pop objects are reused round-robin; with five children the sixth pop takes the first
        // child again.
        Transform scorePop = ScorePopParent.GetChild(scorePopIndex);
        Color scorePopColor = isNegative ? scoreNegativeColor : scorePositiveColor;

        scorePop.gameObject.SetActive(true);
        // Negative values already carry their minus sign, and others get a plus, so 5 shows "+5",
        // -5 shows "-5" and 0 shows "+0".
        scorePop.GetComponent<TextMesh>().text = isNegative ? value.ToString() : "+" + value;
        // Negative pops start 2 units below the player, others 1 unit above.
        scorePop.transform.position = NJPlayerManager.Instance.transform.position + Vector3.up * (isNegative ? -2 : 1);

        // Alpha fades in from 0 to 1 over 1 s, then back to 0 over another 1 s, while the pop
        // rises 4 units over 3.75 s.
        LeanTween.value(0f, 1f, 1f).setOnUpdate((float val) =>
        {
            scorePop.GetComponent<TextMesh>().color = new Color(scorePopColor.r, scorePopColor.g, scorePopColor.b, val);
        }).setOnComplete(()=>
        {
            LeanTween.value(1f, 0f, 1f).setOnUpdate((float val) =>
            {
                scorePop.GetComponent<TextMesh>().color = new Color(scorePopColor.r, scorePopColor.g, scorePopColor.b, val);
            });
        });

        LeanTween.moveY(scorePop.gameObject, scorePop.transform.position.y + 4, 3.75f);

        scorePopIndex = (scorePopIndex + 1) % ScorePopParent.childCount;
    }

    public void ShowGameOverMenu(DeathType deathType, string gameEndReasonMessage)
    {
        // A Pause death always shows "Game Ended" and ignores the passed message.
        if(deathType == DeathType.Pause)
        {
            scorePanelMessageText.text = "Game Ended";
        }
        else
        {
            scorePanelMessageText.text = gameEndReasonMessage;
        }

        blur.SetActive(true);
        scoreText.text = NJPlayerManager.Instance.score.ToString();
        // This compare runs before GameOver calls CheckHiScore, so it sees the old best. Score 120
        // against best 100 shows "New Best", 80 shows "Best - 100", and a tie shows "Best - ...".
        hiscoreText.text = (NJPlayerManager.Instance.score > NJHelper.hiscore) ? "New Best" : "Best - " + NJHelper.hiscore;
        GameOver();
        gameOverMenu.SetActive(true);
        GameOverTween();
    }

    void GameOver()
    {
        NJSoundManager.Instance.ChangeMusicVolume(0.1f);
        // Hands the final score to NJHelper's stored high, previous and average score records.
        NJHelper.CheckHiScore(NJPlayerManager.Instance.score);
        NJHelper.SetPreviousScore(NJPlayerManager.Instance.score);
        NJHelper.SetAverageScore(NJPlayerManager.Instance.score);
    }

    void GameOverTween()
    {
        // Scales the panel in at 0.1 s, slides the three texts to local x 0 at 0.3 s, and scales
        // the restart button in at 0.5 s.
        scorePanel.SetActive(true);
        LeanTween.delayedCall(0.1f, () =>
        {
            LeanTween.scale(scorePanel, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.3f, () =>
        {
            LeanTween.moveLocalX(scoreText.gameObject, 0f, 0.2f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(hiscoreText.gameObject, 0f, 0.2f).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(scorePanelMessageText.gameObject, 0f, 0.2f).setEase(LeanTweenType.easeOutBack);
        });
        LeanTween.delayedCall(0.5f, () =>
        {
            LeanTween.scale(restart, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
        });
    }
}
