/*
 * Runs one round of the game. Awake resets the shared counters, and Start spawns the first player,
 * reads the number of lives from the session and listens for its GameEnd event. Each death goes
 * through UpdateLife, which either respawns the player on the current platform after a short delay
 * or sets gameover. Once gameover is set, Update waits for the player to fall before ending the
 * game. GameOver shows the result panel and submits the score, jump counts and start and end times
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class JumpJump_GameManager : MonoBehaviour
{
    /// <summary>
    /// Reference point for the millisecond Unix timestamps kept in gameStartTime and gameEndTime.
    /// </summary>
    private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public JumpJump_PlayerController playerController;
    public JumpJump_CameraController cameraController;
    public Transform cam;
    public static JumpJump_GameManager instance;
    /// <summary>
    /// These are static so other scripts can read them without a reference. Because statics outlive
    /// a scene reload, Awake and Replay reset them.
    /// </summary>
    public static bool gameover = false;
    public static bool isMoveUp = false;

    public static float maxDistance = 5f;
    public static float minDistance = 2f;
    public static float jumpHeight = 5.65f;
    public static float jumpSpeed = 1f;
    public static float fallMultiplier = 5.5f;
    public static float holdTime = 0;
    public static float holdTimeMultiplier = 8;

    public static int pointsMultiplier = 2;
    public static int basePoints = 1;

    public static int Life = 3;
    public static int spawnCounter = 0;
    public static int totalJumps = 0;
    public static int totalPerfectJumps = 0;
    public static long gameStartTime;
    public static long gameEndTime;


    public Transform currentPlatform;
    public Transform targetPlatform;
    public Transform lastPlatform;
    public Transform lastPlayer;
    public TextMesh pointsEffectText;
    public GameObject pointsEffect;
    public GameObject gameOverPanel;
    public GameObject pausePanel;

    public static int score;
    public Text scoreTxt;
    public Text GOtext;
    public Text goScoreTxt;
    public Text lifeTxt;
    public Text pauseTimerTxt;

    public GameObject playerPrefab;
    public GameObject currentPlayer;
    public GameObject scoreGO;
    private JumpJumpSessionInfo _sessionInfo;

    /// <summary>
    /// Makes sure the fall check in Update schedules GameOver only once.
    /// </summary>
    bool canOver = false;
    Session.DALVORIXGameEndReason endReason;

    private void Awake()
    {
        //Make this instance as singleton
        if (instance == null)
        {
            instance = this;
        }

        score = 0;
        spawnCounter = 0;
        totalJumps = 0;
        totalPerfectJumps = 0;
        scoreTxt.text = score.ToString();
         //Give default values
        gameover = false;

    }

    void Start()
    {
        currentPlayer = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
        _sessionInfo = Session.Instance.GetSessionInfo<JumpJumpSessionInfo>();
        Session.Instance.GameEnd += SessionEnd;
        // The player already spawned uses up one life, so Life counts the respawns left: with 3
        // session lives, Life starts at 2.
        Life = _sessionInfo.NumberOfLives - 1;
        lifeTxt.text = Life.ToString();
        gameStartTime = (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
        Debug.Log("Session ID: " + _sessionInfo.SessionId + "Life :" + _sessionInfo.NumberOfLives);
      
    }

    private void SessionEnd(DALVORIXNotificationEventArgs args)
    {
        endReason = args.notification;
        GameOver(args.message);
    }

    public void UpdateLife()
    {
        // Stops input on the dead player; it stays visible until ShowDeadEffect hides it.
        currentPlayer.GetComponent<JumpJump_PlayerController>().enabled = false;
        lastPlayer = currentPlayer.transform;
        if (Life >= 1)
        {
            Life--;
            lifeTxt.text = Life.ToString();
            // The old player is hidden at 1.25 s and its replacement appears 0.05 s later.
            LeanTween.delayedCall(1.25f, () =>
            {
                ShowDeadEffect();
            });
            LeanTween.delayedCall(1.3f, () =>
            {
                SpawnPlayer();
            });
            // Reports the change with the previous count (Life + 1) and the new count.
            Session.Instance.UpdateField("Life", Life + 1, Life);
        }
        else
        {
            // With no lives left this only sets flags; Update ends the game once the player has
            // fallen.
            endReason = Session.DALVORIXGameEndReason.OUT_OF_LIVES;
            gameover = true;
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus && !gameover)
        {
            PauseApp();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause && !gameover)
        {
            PauseApp();
        }
    }

    public void Update()
    {
        if (gameover)
        {
            // Waits until the player sinks below y 0.3, then allows one more second before the
            // game-over panel appears.
            if (currentPlayer.transform.position.y < 0.3f && canOver == false)
            {
                canOver = true;
                LeanTween.delayedCall(1f, () =>
                {
                    GameOver("All lives are lost !");
                });
            }
        }

        if(pausePanel.activeSelf)
        {
            pauseTimerTxt.text = Session.Instance.remainingPauseTime.ToString();
        }
        //Testing Purpose
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles pause by reading timeScale, which PauseApp sets to 0 and ResumeApp
            // sets to 1.
            if (Time.timeScale == 1)
            {
                PauseApp();
            }
            else
            {
                ResumeApp();
            }

        }
    }

    public void GameOver(string s)
    {
        // Runs once: a session end and the fall check may both call it, and the result is submitted once.
        if (gameOverPanel.activeSelf) return;
        gameover = true;
        scoreGO.SetActive(false);
        pausePanel.SetActive(false);
        goScoreTxt.text = score.ToString();
        GOtext.text = s.ToString().ToUpper();
        gameOverPanel.SetActive(true);
        gameEndTime = (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
        SubmitScore(_sessionInfo);

    }

    public void PauseApp()
    {
        // Stops scaled game time and asks the session to pause as well; ResumeApp undoes both
        // steps.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        Session.Instance.PauseSession();
    }

    public void ResumeApp()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        Session.Instance.ResumeSession();
    }


    public void QuitGame()
    {
        Session.Instance.Quit();
    }

    private void SubmitScore(JumpJumpSessionInfo si)
    {
        // endReason holds whatever SessionEnd or UpdateLife set, or its default value if neither
        // ran.
        JumpJumpSessionResult res = new JumpJumpSessionResult(si.SessionId, si.StartTime, gameStartTime, gameEndTime, score, endReason, totalJumps, totalPerfectJumps);
        try
        {
            Session.Instance.SubmitResult(res);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(e);
        }
        // The handler is removed after the try/catch, so it comes off even when submitting throws,
        // and a later GameEnd cannot reach this finished round.
        Session.Instance.GameEnd -= SessionEnd;
    }

    //Will be called from gameover panel on click replay button
    public void Replay()
    {
        // Statics survive the reload of scene 0, so these flags are cleared before it.
        canOver = false;
        gameover = false;
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    void ShowDeadEffect()
    {
        lastPlayer.gameObject.SetActive(false);
       
    }

    void SpawnPlayer()
    {
        Vector3 posi = currentPlatform.position;
        // Respawns one unit up, at the current platform's x and z.
        posi.y = 1;
        currentPlayer = Instantiate(playerPrefab, posi, Quaternion.identity);
        currentPlayer.transform.position = posi;
    }
}
