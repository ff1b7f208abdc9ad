/*
 * Shows the active power-up as an icon on a colored background, whose cooldown fill drains and
 * whose color fades linearly over the power-up's duration. PowerUpActivated picks the sprite and
 * color by type and restarts the cooldown tweens. The indicator deactivates itself when the fill
 * reaches zero or the game ends. Pause events from FS_GameManager pause and resume these tweens,
 * which are found by their target images.
 */
using DG.Tweening;
using FruitSalad.Gameplay;
using FruitSalad.GameData;
using FruitSalad.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace FruitSalad.UI.HUD
{
    public class FS_PowerUpIndicator : MonoBehaviour
    {
        [SerializeField] private Image _bgImage = null;
        /// <summary>
        /// Indexed in step with _powerUpSprites, in the order LongKnife, SmallKnife, MultiKnife,
        /// DoubleSpeed, Shield, so both need at least five entries.
        /// </summary>
        [SerializeField] private Color[] _bgImageColors = default;
        [SerializeField] private Image _coolDownImage = null;
        [SerializeField] private Image _powerUpImage = null;
        [SerializeField] private Sprite[] _powerUpSprites = default;
        
        private void OnEnable()
        {
            FS_GameManager.OnGameOver += ResetIndicators;
            FS_GameManager.OnGamePaused += OnGamePaused;
        }
        
        private void OnDisable()
        {
            FS_GameManager.OnGameOver -= ResetIndicators;
            FS_GameManager.OnGamePaused -= OnGamePaused;
        }

        public void PowerUpActivated(PowerUpType type , float activateTime)
        {
            StopAllCoroutines();
            // A type not listed here keeps the previous sprite and color but still restarts the
            // cooldown.
            switch (type)
            {
                case PowerUpType.LongKnife:
                    _powerUpImage.SetImage(_powerUpSprites[0]);
                    _bgImage.color = _bgImageColors[0];
                    break;
                case PowerUpType.SmallKnife:
                    _powerUpImage.SetImage(_powerUpSprites[1]);
                    _bgImage.color = _bgImageColors[1];
                    break;
                case PowerUpType.MultiKnife:
                    _powerUpImage.SetImage(_powerUpSprites[2]);
                    _bgImage.color = _bgImageColors[2];
                    break;
                case PowerUpType.DoubleSpeed:
                    _powerUpImage.SetImage(_powerUpSprites[3]);
                    _bgImage.color = _bgImageColors[3];
                    break;
                case PowerUpType.Shield:
                    _powerUpImage.SetImage(_powerUpSprites[4]);
                    _bgImage.color = _bgImageColors[4];
                    break;
            }
            CoolDownImageUpdate(activateTime);
        }
        private void CoolDownImageUpdate(float time)
        {
            // Killing the old tweens lets a new power-up restart from a full fill instead of
            // racing the previous countdown; with time 10 the fill is half gone after 5 s.
            DOTween.Kill(_bgImage);
            DOTween.Kill(_coolDownImage);
            _coolDownImage.fillAmount = 1;
            _bgImage.Activate();
            _bgImage.DOFade(0, time).SetEase(Ease.Linear);
            _coolDownImage.DOFillAmount(0, time).SetEase(Ease.Linear).OnComplete(delegate {
                ResetIndicators();
            });
        }
        
        /// <summary>
        /// The defaults let this serve both as the cooldown-completion call and as the game-over
        /// handler; a bomb ending hides the indicator after 0.15 s, any other ending at once.
        /// </summary>
        private void ResetIndicators(FS_GameOverCondition condition = FS_GameOverCondition.None, Transform goObject = null, string message = null)
        {
            if (condition == FS_GameOverCondition.Bomb)
            {
                this.InvokeAfter(delegate {
                    _bgImage.Deactivate();
                    transform.Deactivate();
                }, 0.15f);
            }
            else
            {  
                _bgImage.Deactivate();
                transform.Deactivate();
            }
        }
        
        private void OnGamePaused(bool isPause)
        {
            if (isPause)
            {
                // Tweens are looked up by target, so only those on these two images are paused or
                // resumed.
                DOTween.Pause(_coolDownImage);
                DOTween.Pause(_bgImage);
            }
            else
            {
                DOTween.Play(_coolDownImage);
                DOTween.Play(_bgImage);
            } 
        }
    }
}
