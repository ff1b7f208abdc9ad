using System;
using DG.Tweening;
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using Support.Extensions;
using UnityEngine;

namespace FruitSalad.Gameplay
{
    /// <summary>
    /// One knife of the knife sets. Ready shows it waiting at its rest place; Shoot throws it from
    /// the tapped point with the given force. Each spawnable it passes through while thrown is
    /// reported with OnTriggerEntered; a bomb hit without the shield ends the game.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class FS_Knife : MonoBehaviour
    {
        public event Action<FS_Spawnables> OnTriggerEntered;

        /// <summary>
        /// True while the knife is thrown, until it leaves the top of the screen or is stopped.
        /// </summary>
        [HideInInspector] public bool IsLocked;

        private Rigidbody2D _rigidBody;
        private SpriteRenderer _spriteRenderer;
        private Vector3 _restPosition;
        private Vector2 _velocity;
        private float _topLimit;

        private void Awake()
        {
            _rigidBody = GetComponent<Rigidbody2D>();
            _rigidBody.isKinematic = true;
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _restPosition = transform.position;
            _topLimit = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).y + 1;
        }

        public void Ready()
        {
            gameObject.Activate();
            _velocity = Vector2.zero;
            transform.position = _restPosition;
        }

        public void Shoot(Vector2 force, Vector2 pos)
        {
            IsLocked = true;
            transform.position = new Vector3(pos.x, pos.y, _restPosition.z);
            gameObject.Activate();
            _velocity = force;
            Debug.Log(name + " thrown from " + pos);
        }

        public void Stop()
        {
            if (_spriteRenderer)
            {
                // Ends a ghost blink and shows the knife whole again.
                DOTween.Kill(_spriteRenderer);
                _spriteRenderer.color = Color.white;
            }
            _velocity = Vector2.zero;
            IsLocked = false;
            gameObject.Deactivate();
        }

        /// <summary>
        /// The shielded knife blinks while it waits.
        /// </summary>
        public void PlayGhostAnimation()
        {
            if (_spriteRenderer) _spriteRenderer.DOFade(0.3f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        }

        // A thrown knife flies at its force in units a second, holding still while the game is paused.
        private void FixedUpdate()
        {
            if (!IsLocked || FS_GameManager.Instance.IsGamePaused) return;
            _rigidBody.position += _velocity * Time.fixedDeltaTime;
            if (transform.position.y > _topLimit) Stop();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!IsLocked) return;
            var spawnable = other.GetComponent<FS_Spawnables>();
            if (spawnable == null) return;
            Debug.Log(name + " hit " + spawnable.name);

            if (spawnable is FS_Fruit) FS_AudioManager.Instance.Play(FS_SFX.FruitChop);
            else if (spawnable is FS_PowerUp) FS_AudioManager.Instance.Play(FS_SFX.PowerUpHit);
            OnTriggerEntered.SafeInvoke(spawnable);

            var bomb = spawnable as FS_Bomb;
            if (bomb == null || FS_GameManager.Instance.IsGameOver ||
                FS_GameManager.Instance.CurrentPowerUp == PowerUpType.Shield) return;
            bomb.isHit = true;
            FS_AudioManager.Instance.Play(FS_SFX.BombHit);
            FS_GameManager.Instance.GameOverViaBomb(bomb.transform);
        }
    }
}
