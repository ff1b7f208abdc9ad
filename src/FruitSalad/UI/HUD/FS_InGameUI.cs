/*
 * Drives the in-game HUD by reacting to static events raised by FS_GameManager: score and timer
 * updates, combo popups, pause and resume countdowns, app focus changes and game over. Handlers
 * are subscribed in OnEnable and removed in OnDisable, so the HUD reacts only while enabled.
 * Activating the panel starts the opening countdown and slides the header and pause button in. The
 * countdown lives in the _startCountdown field, which a pause can interrupt and a resume continues
 * from, and StartGame then hands control to the manager's StartGamePlay. Game over fills a
 * one-time result screen, and a bomb ending first plays a timed explosion sequence before the
 * panel fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using FruitSalad.GameData;
using Support.Extensions;
using Support.UIHelperScripts;
using FruitSalad.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace FruitSalad.UI.HUD
{
    public class FS_InGameUI : Tortevex_UIPanel
    {       
        #region Variable Declarations
        
        [Header("In Game UI")]
        public Text FruitCountText = null;
        public Image FruitIcon = null;
        public Transform GameOverPanel = null;
        public CanvasGroup WhiteScreen = null;
        
        [Header("Game Over Screen")]
        [SerializeField] private GameOverDisplay _gameOverDisplay = default;
        
        [SerializeField] private Transform _bombExplodeEffect = null;
        [SerializeField] private Transform _bombPostExplodeEffect = null;
        [SerializeField] private Transform _camera = null;
        [SerializeField] private Text[] _comboDisplayTexts = default;
        [SerializeField] private Text _countDownText = null;
        [SerializeField] private Text _gameTimeText = null;
        [SerializeField] private RectTransform _header = null;
        [SerializeField] private Transform _infoText = null;
        [SerializeField] private RectTransform _pauseButton = null;
        [SerializeField] private CanvasGroup _pausePanelCanvas = null;
        [SerializeField] private Text _pauseTimerInfo = null;
        [SerializeField] private Text _pauseTimerText = null;
        [SerializeField] private Text _submitData = null;
     
        /// <summary>
        /// Looked up from GameOverPanel in Start; every later use checks it first, since the panel
        /// may have no CanvasGroup.
        /// </summary>
        private CanvasGroup _gameOverCanvas = null;
        /// <summary>
        /// Handle to the running countdown, kept so a pause can stop it; cleared once START is
        /// shown.
        /// </summary>
        private Coroutine _startCountdownRoutine = null;
        /// <summary>
        /// Seconds left in the opening countdown; each tick decrements it and nothing here resets
        /// it, so the countdown runs once for this panel.
        /// </summary>
        private int _startCountdown = 3;
        #endregion
        
        #region Unity Callbacks
        private void OnEnable()
        {
            FS_GameManager.OnGamePaused += OnGamePause;
            FS_GameManager.OnUpdateGameTimer += UpdateGameTime;
            FS_GameManager.OnAddScore += UpdateScore;
            FS_GameManager.OnGameOver += OnGameOver;
            FS_GameManager.OnComboEnd += ShowComboCount;
            FS_GameManager.OnPauseTimer += PauseCountDown;
            FS_GameManager.OnResumeTimer += ResumeCountdown;
            FS_GameManager.OnAppFocus += OnAppFocus;
            // Clearing before adding keeps a single activation handler however many times the
            // object is re-enabled.
            OnActivate.RemoveAllListeners();
            OnActivate.AddListener(delegate {
                ShowCountDown(true);
                ShowHUD();
            });
        }

        private void OnDisable()
        {
            FS_GameManager.OnAddScore -= UpdateScore;
            FS_GameManager.OnUpdateGameTimer -= UpdateGameTime;
            FS_GameManager.OnGameOver -= OnGameOver;
            FS_GameManager.OnComboEnd -= ShowComboCount;
            FS_GameManager.OnGamePaused -= OnGamePause;
            FS_GameManager.OnPauseTimer -= PauseCountDown;
            FS_GameManager.OnResumeTimer -= ResumeCountdown;
            FS_GameManager.OnAppFocus -= OnAppFocus;
            OnActivate.RemoveAllListeners();
        }
        
        private void Start()
        {
            _gameOverCanvas = GameOverPanel.GetComponent<CanvasGroup>();
            if (_gameOverCanvas)
            {
                // A zero-duration fade hides the panel at once, and with interaction and raycasts
                // off it cannot catch touches meant for the game.
                _gameOverCanvas.DOFade(0, 0);
                _gameOverCanvas.interactable = false;
                _gameOverCanvas.blocksRaycasts = false;
            }
        
            // Header and pause button start transparent so ShowHUD can fade them in; the pause
            // button also stays inactive until StartGame turns it on.
            _header.GetComponent<CanvasGroup>().alpha = 0;
            SetComboTextColors();
            _pauseButton.GetComponent<CanvasGroup>().alpha = 0;
            _pauseButton.Deactivate();
            _pausePanelCanvas.interactable = false;
            InitScoreUIComponent();
        }
        #endregion

        #region Custom Functions
        private void InitScoreUIComponent()
        {
            // Shows 0 through the same animated path that live score updates use.
            UpdateScore(0);
        }

        private void SetComboTextColors()
        {
            // Text i takes the primary color at index i, so the manager must return at least as
            // many colors as there are combo texts.
            FS_GameManager.TextColor[] textColors = FS_GameManager.Instance.GetComboTextColors();
            for (int i = 0; i < _comboDisplayTexts.Length; i++)
            {
                _comboDisplayTexts[i].color = textColors[i].Primary;
            }
        }

        private void UpdateGameTime(int time)
        {
            // From 10 seconds down the time turns red, and the sound plays on every update at or
            // below that mark, not just once.
            if (time <= 10)
            {
                _gameTimeText.color = Color.red;
                FS_AudioManager.Instance.Play(FS_SFX.FruitMissed);
            }
            // Minutes appear only when at least one remains: 75 gives "Time: 1:15", 45 gives
            // "Time: 45" and 5 gives "Time: 05".
            int mins = time / 60;
            int sec = time % 60;
            string gameTime = mins <= 0 ? "Time: " : "Time: "+ mins + ":";
            gameTime += sec.ToString("00");
            _gameTimeText.text = gameTime;
            _gameTimeText.transform.DOPunchScale(new Vector2(0.1f, 0.1f), 0.2f);
        }
    
        private void UpdateScore(float totalScore)
        {
            // The total is rounded to a whole number and typed in over 0.2 s, so 12.6 shows as 13.
            FruitCountText.DOText(Mathf.Round(totalScore).ToString(CultureInfo.CurrentCulture), 0.2f);
            // After the bounce punch the icon is snapped back to unit scale, so it ends at its
            // normal size even when punches overlap.
            FruitIcon.transform.DOPunchScale(new Vector3(0.3f, 0.3f), 0.4f).SetEase(Ease.InBounce).OnComplete(delegate {
                FruitIcon.transform.DOScale(Vector3.one, 0f);
            });
        }
        
        private void OnGameOver(FS_GameOverCondition gameOverCondition, Transform goTransform, string message)
        {
            // The result text is set on the first game over only; later calls skip it through the
            // flag on _gameOverDisplay.
            SetGameOverScreen(gameOverCondition, message);
            _pauseButton.Deactivate();
            _submitData.SetText(FS_GameManager.Instance.ScoreData.ToString());
            // A bomb ending holds the panel back until the explosion sequence ends; other endings
            // also turn on condition display 1 and show the panel at once.
            if (gameOverCondition.Equals(FS_GameOverCondition.Bomb))
            {
                StartCoroutine(BombExplodeProcess(goTransform));      
            }
            else
            {
                _gameOverDisplay.GameOverCondition[1].Activate();
                ShowGameOverPanel(); 
            }
        }

        private void SetGameOverScreen(FS_GameOverCondition gameOverCondition, string message)
        {
            // The flag makes this one-shot, so a second game-over event cannot replace the reason
            // shown first.
            if (_gameOverDisplay.IsGameOverDisplaySet) return;
            _gameOverDisplay.IsGameOverDisplaySet = true;
            switch (gameOverCondition)
            {
                // Condition display 0 belongs to bombs and display 2 is shared by pause-limit and
                // time endings; except for bombs, a non-empty message replaces the default text.
                case FS_GameOverCondition.Bomb:
                    _infoText.GetComponent<Text>().SetText("You Struck a Bomb");
                    _gameOverDisplay.GameOverCondition[0].Activate();
                    break;
                case FS_GameOverCondition.PauseTimer:
                    _infoText.GetComponent<Text>().SetText(string.IsNullOrEmpty(message)
                        ? "Pause Timer Limit Exceeds"
                        : message);
                    Transform pauseInfoCharacter = _gameOverDisplay.GameOverCondition[2];
                    // A loop count of -1 never ends, so the character keeps wobbling for as long
                    // as the panel is up.
                    pauseInfoCharacter.DOPunchRotation(new Vector3(0, 0, 12), 1, 10).SetLoops(-1, LoopType.Yoyo)
                        .SetEase(Ease.OutBounce);
                    pauseInfoCharacter.Activate();
                    break;
                case FS_GameOverCondition.TimeUp:
                case FS_GameOverCondition.PlayTimeExceeds:
                    _infoText.GetComponent<Text>().SetText(string.IsNullOrEmpty(message)
                        ? "Game Play Time Ended"
                        : message);
                    Transform gamePlayEndInfoCharacter = _gameOverDisplay.GameOverCondition[2];
                    gamePlayEndInfoCharacter.DOPunchRotation(new Vector3(0, 0, 12), 1, 10).SetLoops(-1, LoopType.Yoyo)
                        .SetEase(Ease.OutBounce);
                    gamePlayEndInfoCharacter.Activate();
                    break;
                case FS_GameOverCondition.None:
                    _infoText.GetComponent<Text>().SetText(string.IsNullOrEmpty(message) ? "Game Just Got Over" : message);
                    // With no known condition, every condition display is hidden.
                    _gameOverDisplay.GameOverCondition.ForEach(x=> x.Deactivate());
                    break;
            }
            // The final score is written for every condition, but only on the first call.
            _gameOverDisplay.GameOverScore.SetText(FS_GameManager.Instance.ScoreData.GameScore);
        }
        
        private IEnumerator BombExplodeProcess(Transform bomb)
        {
            // The position is copied into a local first because the bomb is deactivated later in
            // this sequence.
            Vector3 bombPosition = bomb.position;
            bombPosition.z = 49;
            // Timeline from the call: at 0 s the manager is flagged paused and the camera shakes;
            // at 0.25 s the blast fills in; at 1.25 s the flag is cleared and the screen flashes;
            // at 1.45 s the bomb and blast give way to the after-effect and the music stops; at
            // 2.95 s the panel appears.
            FS_GameManager.Instance.IsGamePaused = true;
            ShakeCamera();
            
            yield return new WaitForSeconds(0.25f);
            BombExplodeEffect(bombPosition, 0.35f);
            
            yield return new WaitForSeconds(1.0f);
            FS_GameManager.Instance.IsGamePaused = false;
            
            ShowWhiteScreen();
            
            yield return new WaitForSeconds(0.2f); 
            bomb.Deactivate();
            _bombExplodeEffect.Deactivate();
            _bombPostExplodeEffect.position = bombPosition;
            _bombPostExplodeEffect.Activate();
            FS_AudioManager.Instance.StopBgMusic();
            
            yield return new WaitForSeconds(1.5f);
            // The last entry of SpawnableDisplayList is the one used for the bomb ending, placed
            // at a fixed point, so the list must not be empty.
            _gameOverDisplay.SpawnableDisplayList[_gameOverDisplay.SpawnableDisplayList.Count-1].Activate();
            _gameOverDisplay.SpawnableDisplayList[ _gameOverDisplay.SpawnableDisplayList.Count-1].transform.position = new Vector3(0, 0, 102);
            ShowGameOverPanel();
        }

        private void BombExplodeEffect(Vector3 position, float time)
        {
            _bombExplodeEffect.Activate();
            _bombExplodeEffect.position = position;

            Image[] effectImages = _bombExplodeEffect.GetComponentsInChildren<Image>();
            // Child image i waits delayEffects[i] and then fills over the given time, so the first
            // starts at once and the seventh after 0.5 s.
            float[] delayEffects = new[]{0.0f, 0.05f, 0.2f, 0.3f, 0.35f, 0.4f, 0.5f};
            for (int i = 0; i < effectImages.Length; i++)
            {
                effectImages[i].DOFillAmount(1, time).SetDelay(delayEffects[i]);
            }
        }

        private void ShowGameOverPanel()
        {
            if (_gameOverCanvas)
            {
                // Fades in over 0.5 s and turns input on so the panel's buttons respond.
                _gameOverCanvas.DOFade(1, 0.5f);
                _gameOverCanvas.interactable = true;
                _gameOverCanvas.blocksRaycasts = true;
            }
        }

        private void ShowWhiteScreen()
        {
            // The flash rises in 0.05 s, holds 0.4 s, then fades over 0.7 s, about 1.15 s in all.
            WhiteScreen.DOFade(1,0.05f).OnComplete(delegate
            {
                WhiteScreen.DOFade(0,0.7f).SetDelay(0.4f); 
            });
        }
        
        
        void ShowComboCount(Vector3 position,int comboCount,int scoreBonus)
        {
            // Clamping caps large combos at 7, and the array is indexed from a combo of 2: a combo
            // of 3 uses text 1, and a combo of 7 or more uses text 5.
            comboCount = Mathf.Clamp(comboCount, 0, 7);
            Text comboDisplayText = _comboDisplayTexts[comboCount-2];
            comboDisplayText.transform.position = position;
            comboDisplayText.text = comboCount + " FRUIT" + Environment.NewLine + "COMBO" + Environment.NewLine +
                             "+ " + scoreBonus;
            // Each popup starts at zero scale, grows in 0.2 s, stays 0.4 s and shrinks in 0.2 s; a
            // repeat of the same combo size reuses the text and restarts it at the new position.
            comboDisplayText.transform.localScale = Vector3.zero;
            comboDisplayText.transform.DOScale(1,0.2f).OnComplete(delegate {
                comboDisplayText.transform.DOScale(0,0.2f).SetDelay(0.4f);
            });
        }
        
        private void ShakeCamera()
        {
            // Shakes for 3 s with strength 1, vibrato 10 and randomness 90, which covers most of
            // the bomb sequence.
            _camera.DOShakePosition(3.0f, 1.0f, 10, 90f);
        }

        private void ShowHUD()
        {
            // From() starts the tween a screen height plus the element's own height higher, then
            // slides it down to its laid-out position over 0.5 s.
            _pauseButton.DOMoveY(_pauseButton.rect.height + Screen.height, 0.5f).From();
            _pauseButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            _header.DOMoveY(_header.rect.height + Screen.height, 0.5f).From();
            _header.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            // Forces the canvas layout to rebuild now rather than waiting for the end of the
            // frame.
            Canvas.ForceUpdateCanvases();
        }
        
        private void ShowCountDown(bool activate)
        {
            // Once the count has reached zero, pause and resume no longer touch the countdown.
            if(_startCountdown <= 0) return;
            if (activate)
            {
                // Each tick shows the current number, punches it, plays a tick and decrements the
                // count; the predicate is tested against the manager's paused flag, and the final
                // callback starts StartGame.
                _startCountdownRoutine = this.InvokeAfter(delegate
                {
                    StartCoroutine(StartGame());
                }, _startCountdown,delegate {
                    _countDownText.Activate();
                    if(_startCountdown>0)_countDownText.SetText(_startCountdown);
                    _countDownText.transform.DOPunchScale(new Vector3(0.5f, 0.5f), 0.2f, 4);
                    FS_AudioManager.Instance.Play(FS_SFX.ClockTick1);
                    _startCountdown--;
                },predicate: value => value.Equals(FS_GameManager.Instance.IsGamePaused));
            }
            else
            {
                // Pausing hides the number and stops the routine, but _startCountdown keeps its
                // value: a pause after 3 is shown resumes by counting 2, then 1.
                _countDownText.Deactivate();
                if( _startCountdownRoutine != null)
                    StopCoroutine(_startCountdownRoutine);
            }
        }
        private IEnumerator StartGame()
        {
            // Polls every frame, because the callback that starts this coroutine may fire while
            // the game is paused or ticks remain.
            while (true)
            {
                if(_startCountdown <= 0 && !FS_GameManager.Instance.IsGamePaused)
                {
                    // After one more tick, START is shown, punched and shrunk away; 0.5 s later
                    // the music starts, the manager begins play and the pause button becomes
                    // active.
                    Sequence startSequence = DOTween.Sequence();
                    FS_AudioManager.Instance.Play(FS_SFX.ClockTick1);
                    startSequence.AppendCallback(delegate {
                        FS_GameManager.Instance.OpenCloseBGWindows(false);
                        _countDownText.SetText("START");
                        // Cleared so a later pause has no routine to stop.
                        _startCountdownRoutine = null;
                    }).Append(_countDownText.transform.DOPunchScale(new Vector3(0.35F, 0.35f), 0.3f, 4)).
                        Append(_countDownText.transform.DOScale(Vector3.zero, 0.2f)).
                        AppendInterval(0.5f).
                        AppendCallback(delegate
                        {
                            FS_AudioManager.Instance.Play(FS_SFX.BgMusic1);                          
                            _countDownText.Deactivate();
                            FS_GameManager.Instance.StartGamePlay();
                            _pauseButton.Activate();
                        });
                    startSequence.Play();
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            
            yield return null;
        }

        private void PauseCountDown(int timer)
        {
            // Zero and negative values are ignored, so the last positive second stays on screen.
            if(timer <= 0 ) return;
            _pauseTimerText.SetText(timer);
        }
        
        private void OnGamePause(bool isPause)
        {
            Debug.Log("Pause: "+isPause);
            Toggle homeButton = _pauseButton.GetComponent<Toggle>();
            _pauseButton.Activate();
            // The pause panel fades in 0.1 s and takes input only while paused, and the toggle's
            // isOn follows the pause state.
            _pausePanelCanvas.DOFade(isPause ? 1 : 0, 0.1f);
            _pausePanelCanvas.interactable = isPause;
            homeButton.interactable = true;
            homeButton.isOn = isPause;
            // Pausing stops an unfinished start countdown and unpausing resumes it; once the count
            // is done this call does nothing.
            ShowCountDown(!isPause);
            if (isPause)
            {
                _pauseTimerInfo.SetText("Pause Ends In...");
                _pauseButton.Activate();
                _countDownText.Deactivate();
            }
        }

        private void ResumeCountdown(int timer)
        {
            // During the resume countdown the pause button is hidden and the label switches from
            // the pause wording to the resume wording.
            _pauseButton.Deactivate();
            _pauseTimerInfo.SetText("Resuming In...");
            if(timer>0)
                _pauseTimerText.SetText(timer);
            _countDownText.Deactivate();
        }
        
        private void OnAppFocus(bool hasFocus)
        {
            // The pause timer text is refreshed from the session's remaining pause time only while
            // the game is paused.
            if (!FS_GameManager.Instance.IsGamePaused) return;
            _pauseTimerText.SetText(Session.Instance.remainingPauseTime);
        }
        #endregion
        
        #region Internal Classes
        /// <summary>
        /// Inspector-set references for the result screen; GameOverCondition is indexed 0 for
        /// bombs, 1 for endings other than bombs, and 2 for pause or time endings.
        /// </summary>
        [Serializable]
        private struct GameOverDisplay
        {
            public List<GameObject> SpawnableDisplayList;
            public Transform[] GameOverCondition;
            /// <summary>
            /// Guard for SetGameOverScreen that starts false; because the struct is changed
            /// directly through the _gameOverDisplay field, setting it sticks.
            /// </summary>
            [HideInInspector] public bool IsGameOverDisplaySet;
            public Text GameOverScore;
        }
        #endregion
    }
}
