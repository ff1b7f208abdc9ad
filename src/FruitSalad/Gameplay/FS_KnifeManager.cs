/*
 * Turns touch and pointer input into knife throws and reacts to what the knives hit. A throw uses
 * the first unlocked knife from the pool for the current power-up, shoots it at the touched world
 * point, and starts a cooldown coroutine. That coroutine's stored reference blocks more throws
 * until it readies the next knife. Each knife reports hits through OnTriggerEntered: fruit are
 * split and splashed with pooled particles, bombs halt knives and effects unless Shield is active,
 * and power-ups swap the knife pool and time scale for a set time. FS_GameManager's start and
 * game-over events ready a knife and stop everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FruitSalad.GameData;
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using FruitSalad.UI.HUD;
using Support.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace FruitSalad.Gameplay
{
    public partial class FS_KnifeManager : MonoBehaviour
    {
        /// <summary>
        /// Played when any power-up other than DoubleSpeed starts, and again when such a power-up
        /// expires.
        /// </summary>
        [SerializeField] private ParticleSystem _knifeChangeParticle;

        /// <summary>
        /// Seconds the cooldown waits before readying the next knife; a triple throw waits twice
        /// this. WaitForSeconds runs on scaled time, so DoubleSpeed's 1.4 time scale makes the wait
        /// shorter in real time.
        /// </summary>
        [SerializeField] private float _knifeCoolDownTime;

        [SerializeField] private KnifeTypes _knives;

        [SerializeField] private FS_PowerUpIndicator _powerUpIndicator;

        [SerializeField] private ParticleSystem _powerUpPopParticle;

        /// <summary>
        /// Round-robin pool of juice particles. Each entry needs at least three children carrying a
        /// ParticleSystem, because the first three are recolored along with it.
        /// </summary>
        [SerializeField] private ParticleSystem[] _splashParticlesNormal;

        /// <summary>
        /// One side-splash sprite per entry, wrapped in a SideSplash in Start.
        /// </summary>
        [SerializeField] private Transform[] _splashSideTransform;

        /// <summary>
        /// A side splash is skipped when the pointer's world point is closer than this to the
        /// fruit.
        /// </summary>
        private readonly float _minimumSplashDistance = 1;

        /// <summary>
        /// The knife the next throw uses. While it is null, ShootKnife and ShootTripleKnife do
        /// nothing.
        /// </summary>
        private FS_Knife _currentKnife;

        /// <summary>
        /// Chooses both the knife pool and the shoot force; reset to None when a power-up's timer
        /// ends.
        /// </summary>
        private PowerUpType _currentPowerUp;

        private bool _isPointerDown;

        /// <summary>
        /// Next slot of _splashParticlesNormal to use; advanced after each use and wrapped to 0 at
        /// the array's end.
        /// </summary>
        private int _particleNormalPoolIndex;

        private Vector2 _previousKnifePos;

        private Vector2 _previousPointerPos;

        /// <summary>
        /// Non-null while a cooldown coroutine runs, which both shoot methods treat as not ready;
        /// StopAllKnives stops it and clears it.
        /// </summary>
        private IEnumerator _readyKnifeIEnum;

        private SideSplash[] _sideSplash;

        public FS_KnifeManager()
        {
        }

        /// <summary>
        /// Subscribed here and removed in OnDisable, so a disabled manager gets no game start or
        /// game over callbacks.
        /// </summary>
        private void OnEnable()
        {
            FS_GameManager.OnGameStart += ReadyKnife;
            FS_GameManager.OnGameOver += OnGameOver;
        }

        private void OnDisable()
        {
            FS_GameManager.OnGameStart -= ReadyKnife;
            FS_GameManager.OnGameOver -= OnGameOver;
        }

        private void Start()
        {
            // SideSplash looks up each transform's SpriteRenderer once, here.
            _sideSplash = new SideSplash[_splashSideTransform.Length];
            for (var i = 0; i < _splashSideTransform.Length; i++) _sideSplash[i] = new SideSplash(_splashSideTransform[i]);

            DummyParticleSpawn();

            // Every knife in all four pools reports to the same handler, so hits are handled
            // whichever pool is active.
            foreach (var t in _knives.NormalKnife) t.OnTriggerEntered += TriggerEntered;

            foreach (var t in _knives.LongKnife) t.OnTriggerEntered += TriggerEntered;

            foreach (var t in _knives.ShortKnife) t.OnTriggerEntered += TriggerEntered;

            foreach (var t in _knives.Shuriken) t.OnTriggerEntered += TriggerEntered;
        }

        /// <summary>
        /// Colors every pooled juice particle white at z -2, then plays slot 0 at a y of twice the
        /// screen resolution height and moves the pool index on to 1.
        /// </summary>
        private void DummyParticleSpawn()
        {
            for (var i = 0; i < _splashParticlesNormal.Length; i++)
            {
                var splashParticle = _splashParticlesNormal[i];
                SetParticleColor(splashParticle.main, Color.white);
                SetParticleColor(splashParticle.transform.GetChild(0).GetComponent<ParticleSystem>().main, Color.white);
                SetParticleColor(splashParticle.transform.GetChild(1).GetComponent<ParticleSystem>().main, Color.white);
                SetParticleColor(splashParticle.transform.GetChild(2).GetComponent<ParticleSystem>().main, Color.white);
                splashParticle.transform.position = new Vector3(0f, 0f, -2f);
            }

            _splashParticlesNormal[_particleNormalPoolIndex].Play();
            _splashParticlesNormal[_particleNormalPoolIndex].transform.position = new Vector3(0f, Screen.currentResolution.height * 2, -2);
            _particleNormalPoolIndex++;
        }

        private void Update()
        {
            // Input is ignored unless a game has started and is neither paused nor over.
            if (FS_GameManager.Instance.IsGamePaused || FS_GameManager.Instance.IsGameOver || !FS_GameManager.Instance.IsGameStarted) return;

            // Input is also skipped while HasComponent reports a Toggle, Image or Text on the
            // EventSystem's selected object, so taps on that UI throw no knife.
            if (EventSystem.current.currentSelectedGameObject.HasComponent<Toggle>() || EventSystem.current.currentSelectedGameObject.HasComponent<Image>() || EventSystem.current.currentSelectedGameObject.HasComponent<Text>()) return;
            TouchInput();
        }

        private void TouchInput()
        {
            // Only the first touch counts. Its Began phase throws at the touch's world point, with
            // three knives while MultiKnife is active.
            if (Input.touchCount == 0) return;

            var touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                if (_currentPowerUp == PowerUpType.MultiKnife)
                    ShootTripleKnife(Camera.main.ScreenToWorldPoint(touch.position));
                else
                    ShootKnife(Camera.main.ScreenToWorldPoint(touch.position));
            }
            else if (touch.phase == TouchPhase.Moved)
            {
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary)
            {
                _isPointerDown = false;
            }
        }

        /// <summary>
        /// Mouse counterpart of the touch Began branch: records the screen position and throws at
        /// its world point.
        /// </summary>
        private void OnPointerDown()
        {
            _isPointerDown = true;
            _previousPointerPos = Input.mousePosition;

            if (_currentPowerUp == PowerUpType.MultiKnife)
                ShootTripleKnife(Camera.main.ScreenToWorldPoint(_previousPointerPos));
            else
                ShootKnife(Camera.main.ScreenToWorldPoint(_previousPointerPos));
        }

        private void OnPointerUp()
        {
            _isPointerDown = false;
        }

        private void OnPointerDrag()
        {
        }

        /// <summary>
        /// Takes the first knife whose IsLocked is false from the current power-up's list. If every
        /// knife is locked, _currentKnife keeps its previous value. Under Shield, the ghost
        /// animation starts 0.15 s after Ready.
        /// </summary>
        private void ReadyKnife()
        {
            var tempKnifeList = GetCurrentKnifeList();
            for (var i = 0; i < tempKnifeList.Count; i++)
            {
                if (tempKnifeList[i].IsLocked) continue;
                _currentKnife = tempKnifeList[i];
                _currentKnife.Ready();
                if (_currentPowerUp == PowerUpType.Shield) this.InvokeAfter(() => { _currentKnife.PlayGhostAnimation(); }, 0.15f);
                break;
            }
        }

        private List<FS_Knife> GetCurrentKnifeList()
        {
            List<FS_Knife> list = null;

            // None, DoubleSpeed and Shield share the normal knives; each other power-up has its
            // own pool.
            switch (_currentPowerUp)
            {
                case PowerUpType.None:
                case PowerUpType.DoubleSpeed:
                case PowerUpType.Shield:
                    list = _knives.NormalKnife;
                    break;
                case PowerUpType.SmallKnife:
                    list = _knives.ShortKnife;
                    break;
                case PowerUpType.LongKnife:
                    list = _knives.LongKnife;
                    break;
                case PowerUpType.MultiKnife:
                    list = _knives.Shuriken;
                    break;
            }

            return list;
        }

        private void ShootKnife(Vector2 position)
        {
            // A running cooldown or no readied knife drops the throw.
            if (_readyKnifeIEnum != null || _currentKnife == null) return;
            FS_AudioManager.Instance.Play(FS_SFX.KnifeShoot);
            _currentKnife.Shoot(GetKnifeShootForce(), position);
            _readyKnifeIEnum = ReadyNextKnife(_knifeCoolDownTime);
            StartCoroutine(_readyKnifeIEnum);
        }

        /// <summary>
        /// Throws three knives from one tap: the current knife is stopped, then ReadyKnife and
        /// Shoot run three times with x force shifted by +10, 0 and -10. For example, a force of
        /// (0, 20) gives (10, 20), (0, 20) and (-10, 20). The cooldown is doubled.
        /// </summary>
        private void ShootTripleKnife(Vector2 position)
        {
            if (_readyKnifeIEnum != null || _currentKnife == null) return;

            _currentKnife.Stop();
            ReadyKnife();
            _currentKnife.Shoot(GetKnifeShootForce() + new Vector2(10, 0), position);
            FS_AudioManager.Instance.Play(FS_SFX.KnifeShoot);

            ReadyKnife();
            _currentKnife.Shoot(GetKnifeShootForce(), position);
            FS_AudioManager.Instance.Play(FS_SFX.KnifeShoot);

            ReadyKnife();
            _currentKnife.Shoot(GetKnifeShootForce() + new Vector2(-10, 0), position);
            FS_AudioManager.Instance.Play(FS_SFX.KnifeShoot);

            _readyKnifeIEnum = ReadyNextKnife(_knifeCoolDownTime * 2);
            StartCoroutine(_readyKnifeIEnum);
        }

        /// <summary>
        /// The Vector3 forces in KnifeTypes convert to Vector2 here, dropping z. Power-ups without
        /// their own force, such as Shield or DoubleSpeed, use the normal force.
        /// </summary>
        private Vector2 GetKnifeShootForce()
        {
            var force = Vector2.zero;

            switch (_currentPowerUp)
            {
                case PowerUpType.LongKnife:
                    force = _knives.LongKnifeShootForce;
                    break;
                case PowerUpType.SmallKnife:
                    force = _knives.ShortKnifeShootForce;
                    break;
                case PowerUpType.MultiKnife:
                    force = _knives.ShurikenShootForce;
                    break;
                default:
                    force = _knives.NormalKnifeShootForce;
                    break;
            }

            return force;
        }

        /// <summary>
        /// Scores the fruit, then derives the cut angle from the vector from _previousKnifePos to
        /// currentKnifePos; TriggerEntered passes the fruit's position as currentKnifePos. For a
        /// move of (1, 0), Atan2 gives 0°, minus 90 gives -90, and the sign of x is 1, for which
        /// FS_Fruit.Split adds 180.
        /// </summary>
        private void SplitFruit(Transform fruit, Vector2 currentKnifePos)
        {
            FS_GameManager.Instance.AddScore(fruit.position);
            var fruitScript = fruit.GetComponent<FS_Fruit>();
            var angle = Mathf.Atan2(currentKnifePos.y - _previousKnifePos.y, currentKnifePos.x - _previousKnifePos.x) * Mathf.Rad2Deg - 90;
            fruitScript.Split(angle, Mathf.Sign(currentKnifePos.x - _previousKnifePos.x));
            PlayFruitJuiceParticle(fruitScript, currentKnifePos - _previousKnifePos);
            PlaySideSplashParticle(fruitScript, angle);
        }

        /// <summary>
        /// Bananas get no juice. Other fruit take the next pool slot, recolored with the fruit's
        /// juice color, aimed along the cut direction and placed on the fruit at z -2. With isDummy
        /// true, the particle is set up but not played.
        /// </summary>
        private void PlayFruitJuiceParticle(FS_Fruit fruit, Vector2 direction, bool isDummy = false)
        {
            if (fruit.SpawnableTag == SpawnableTags.Banana) return;

            var fruitPos = fruit.transform.position;
            var fruitColor = fruit.ColorJuice;
            var particle = _splashParticlesNormal[_particleNormalPoolIndex];
            SetParticleColor(particle.main, fruitColor);
            SetParticleColor(particle.transform.GetChild(0).GetComponent<ParticleSystem>().main, fruitColor);
            SetParticleColor(particle.transform.GetChild(1).GetComponent<ParticleSystem>().main, fruitColor);
            SetParticleColor(particle.transform.GetChild(2).GetComponent<ParticleSystem>().main, fruitColor);
            SetParticleVelocity(particle.velocityOverLifetime, direction);
            particle.transform.position = new Vector3(fruitPos.x, fruitPos.y, -2f);
            if (!isDummy)
            {
                // Stopping before Play restarts a particle that may still be running from an
                // earlier cut.
                particle.Stop();
                particle.Play();
            }

            _particleNormalPoolIndex++;
            if (_particleNormalPoolIndex >= _splashParticlesNormal.Length) _particleNormalPoolIndex = 0;
        }

        /// <summary>
        /// Runs on about 40% of cuts, and only when GetFreeSideSplash yields a slot. The splash
        /// goes at the pointer's world point, clamped to within 2 units of the fruit on each axis,
        /// at z 110 and rotated to the cut angle minus 50°. The distance check uses the point
        /// before clamping.
        /// </summary>
        private void PlaySideSplashParticle(FS_Fruit fruit, float angle)
        {
            if (fruit.SpawnableTag == SpawnableTags.Banana) return;

            if (Random.value < 0.4f)
            {
                if (!GetFreeSideSplash(out var sideSplash, out var sideSplashIndex)) return;

                var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                var fruitPos = fruit.transform.position;

                if (Vector3.Distance(point, fruitPos) < _minimumSplashDistance) return;

                var splashAngle = sideSplash.Transform.eulerAngles;
                splashAngle.z = angle - 50;

                point.x = Mathf.Clamp(point.x, fruitPos.x - 2, fruitPos.x + 2);
                point.y = Mathf.Clamp(point.y, fruitPos.y - 2, fruitPos.y + 2);

                sideSplash.SpriteRenderer.color = fruit.ColorJuice;
                sideSplash.Transform.position = new Vector3(point.x, point.y, 110);
                sideSplash.Transform.eulerAngles = splashAngle;
                sideSplash.Transform.Activate();

                // Fades out over 5 s while stretching to a y scale of 1.2 and sliding down 0.2 to
                // 0.25 units. On completion the slot is marked free through the array, since
                // sideSplash is a copy of the struct, and the sprite is hidden.
                sideSplash.SpriteRenderer.DOFade(0, 5).OnComplete(() =>
                {
                    _sideSplash[sideSplashIndex].IsPlaying = false;
                    sideSplash.Transform.Deactivate();
                }).OnStart(() =>
                {
                    sideSplash.Transform.DOScaleY(1.2f, 5);
                    var yAxis = sideSplash.Transform.position.y - Random.Range(.2f, .25f);
                    sideSplash.Transform.DOMoveY(yAxis, 5, false);
                });
            }
        }

        /// <summary>
        /// Doubles each component and clamps it to [-8, 8]; a direction of (3, -5) gives
        /// multipliers 6 and -8. The module struct writes through to its particle system, so the
        /// changes take effect.
        /// </summary>
        private void SetParticleVelocity(ParticleSystem.VelocityOverLifetimeModule particleVelocityOverLifetime, Vector2 velocity)
        {
            particleVelocityOverLifetime.xMultiplier = Mathf.Clamp(velocity.x * 2, -8, 8);
            particleVelocityOverLifetime.yMultiplier = Mathf.Clamp(velocity.y * 2, -8, 8);
        }

        private void SetParticleColor(ParticleSystem.MainModule particleMain, Color color)
        {
            particleMain.startColor = color;
        }

        /// <summary>
        /// Wraps the angle into 0 to 360 by whole turns, converts it to radians and sets it as a
        /// constant start rotation; -90 becomes 270, about 4.71 rad.
        /// </summary>
        private void SetParticleRotation(ParticleSystem.MainModule particleMain, float angle)
        {
            while (angle < 0f) angle += 360f;
            while (angle > 360f) angle -= 360f;

            angle *= Mathf.Deg2Rad;

            particleMain.startRotation = new ParticleSystem.MinMaxCurve(angle, angle);
        }

        /// <summary>
        /// Stops every juice particle and fades every side-splash sprite to transparent over 0.5 s.
        /// </summary>
        private void StopAllParticles()
        {
            for (var i = 0; i < _splashParticlesNormal.Length; i++) _splashParticlesNormal[i].Stop();

            for (var i = 0; i < _sideSplash.Length; i++) _sideSplash[i].SpriteRenderer.DOFade(0, .5f);
        }

        private void TriggerEntered(FS_Spawnables collidedItem)
        {
            if (collidedItem is FS_Fruit)
            {
                var pos = (Vector2) collidedItem.transform.position;
                SplitFruit(collidedItem.transform, pos);
            }
            else if (collidedItem is FS_Bomb)
            {
                // Under Shield a bomb hit is ignored. Otherwise all coroutines, including the
                // cooldown, stop, pointer state is cleared, effects and knives stop, and the
                // power-up indicator is hidden.
                if (_currentPowerUp == PowerUpType.Shield) return;
                StopAllCoroutines();
                OnPointerUp();
                StopAllParticles();
                StopAllKnives();
                _powerUpIndicator.Deactivate();
            }
            else if (collidedItem is FS_PowerUp)
            {
                StopAllCoroutines();
                collidedItem.Deactivate();
                HitPowerUp(collidedItem.transform);

                // The tag's name is parsed as a PowerUpType, so each power-up tag must match a
                // PowerUpType member's name or Enum.Parse throws.
                var powerUpType = (PowerUpType) Enum.Parse(typeof(PowerUpType), collidedItem.SpawnableTag.ToString());
                ActivatePowerUp(powerUpType);
            }
        }

        /// <summary>
        /// Recolors the pop particle and its first three children with the power-up's color, moves
        /// it to the power-up at z -2 and restarts it. It also advances the juice pool index with
        /// the same wrap.
        /// </summary>
        private void HitPowerUp(Transform powerUpTransform)
        {
            var powerUp = powerUpTransform.GetComponent<FS_PowerUp>();
            var powerUpPos = powerUpTransform.position;
            var powerUpColor = powerUp.ColorJuice;
            SetParticleColor(_powerUpPopParticle.main, powerUpColor);
            SetParticleColor(_powerUpPopParticle.transform.GetChild(0).GetComponent<ParticleSystem>().main, powerUpColor);
            SetParticleColor(_powerUpPopParticle.transform.GetChild(1).GetComponent<ParticleSystem>().main, powerUpColor);
            SetParticleColor(_powerUpPopParticle.transform.GetChild(2).GetComponent<ParticleSystem>().main, powerUpColor);
            _powerUpPopParticle.transform.position = new Vector3(powerUpPos.x, powerUpPos.y, -2f);
            _powerUpPopParticle.Stop();
            _powerUpPopParticle.Play();

            _particleNormalPoolIndex++;
            if (_particleNormalPoolIndex >= _splashParticlesNormal.Length) _particleNormalPoolIndex = 0;
        }

        /// <summary>
        /// Stores the type both here and in FS_GameManager, readies a knife from that type's pool,
        /// and schedules a reset to None after the duration via InvokeAfter. InvokeAfter gets a
        /// predicate that is true when its argument equals the current paused flag. The indicator
        /// then shows the type and duration.
        /// </summary>
        private void ActivatePowerUp(PowerUpType type)
        {
            var duration = 10f;
            FS_GameManager.Instance.CurrentPowerUp = _currentPowerUp = type;

            if (_currentPowerUp == PowerUpType.DoubleSpeed)
            {
                // DoubleSpeed speeds up game time and multiplies the 10 s duration by the same
                // factor, giving 14. Its reset only restores time scale 1, since None and
                // DoubleSpeed share the normal knives.
                Time.timeScale = 1.4f;
                duration *= 1.4f;
                StopAllKnives();
                ReadyKnife();

                var predicate = new System.Predicate<bool>((value) =>
                {
                    return value.Equals(FS_GameManager.Instance.IsGamePaused);
                });
                
                this.InvokeAfter(() =>
                {
                    FS_GameManager.Instance.CurrentPowerUp = _currentPowerUp = PowerUpType.None;
                    Time.timeScale = 1;
                }, duration, predicate: predicate);
            }
            else
            {
                // Other power-ups run at normal speed, play the knife-change effect and ready a
                // knife from the new pool. When the timer ends they play the effect again and
                // return to the normal knives.
                Time.timeScale = 1;
                
                FS_AudioManager.Instance.Play(FS_SFX.KnifeChange);
                _knifeChangeParticle.Play();
                StopAllKnives();
                ReadyKnife();
                
                var predicate = new System.Predicate<bool>((value) =>
                {
                    return value.Equals(FS_GameManager.Instance.IsGamePaused);
                });

                this.InvokeAfter(() =>
                {
                    FS_GameManager.Instance.CurrentPowerUp = _currentPowerUp = PowerUpType.None;
                    FS_AudioManager.Instance.Play(FS_SFX.KnifeChange);
                    _currentPowerUp = PowerUpType.None;
                    _knifeChangeParticle.Play();
                    StopAllKnives();
                    ReadyKnife();
                }, duration, predicate: predicate);
            }
            _powerUpIndicator.Activate();
            _powerUpIndicator.PowerUpActivated(type, duration);
        }

        /// <summary>
        /// Cancels any pending cooldown and clears its reference, so throws work again once a knife
        /// is readied. It then stops every knife in all four pools.
        /// </summary>
        private void StopAllKnives()
        {
            if (_readyKnifeIEnum != null)
            {
                StopCoroutine(_readyKnifeIEnum);
                _readyKnifeIEnum = null;
            }

            foreach (var t in _knives.NormalKnife) t.Stop();

            foreach (var t in _knives.LongKnife) t.Stop();

            foreach (var t in _knives.ShortKnife) t.Stop();

            foreach (var t in _knives.Shuriken) t.Stop();
        }

        /// <summary>
        /// Cooldown body: waits the delay in scaled time, readies a knife, then clears the
        /// reference that blocks throws.
        /// </summary>
        private IEnumerator ReadyNextKnife(float delay)
        {
            yield return new WaitForSeconds(delay);
            ReadyKnife();
            _readyKnifeIEnum = null;
        }

        /// <summary>
        /// Game over halts coroutines, knives and effects; the next OnGameStart readies a knife
        /// again.
        /// </summary>
        private void OnGameOver(FS_GameOverCondition gameOverCondition, Transform transform, string message)
        {
            StopAllCoroutines();
            StopAllKnives();
            StopAllParticles();
        }

        /// <summary>
        /// Pairs a side-splash transform with its SpriteRenderer. IsPlaying marks the slot in use
        /// and is cleared when its fade ends; a null transform gives a null renderer.
        /// </summary>
        private struct SideSplash
        {
            public bool IsPlaying;
            public readonly Transform Transform;
            public readonly SpriteRenderer SpriteRenderer;

            public SideSplash(Transform transform)
            {
                Transform = transform;
                SpriteRenderer = transform == null ? null : transform.GetComponent<SpriteRenderer>();
                IsPlaying = false;
            }
        }

        /// <summary>
        /// Knife pools set in the Inspector, one per knife kind, each with the force its throws
        /// use; only x and y of each force reach Shoot.
        /// </summary>
        [Serializable]
        private struct KnifeTypes
        {
            public List<FS_Knife> NormalKnife;
            public Vector3 NormalKnifeShootForce;

            public List<FS_Knife> LongKnife;
            public Vector3 LongKnifeShootForce;

            public List<FS_Knife> ShortKnife;
            public Vector3 ShortKnifeShootForce;

            public List<FS_Knife> Shuriken;
            public Vector3 ShurikenShootForce;
        }
    }
}
