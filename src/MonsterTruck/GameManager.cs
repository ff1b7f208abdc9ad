using System.Collections;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>
    /// The run's scene objects: the truck (tagged "Car", its seven models under TruckContainer),
    /// the objects shown only in the menu (the truck display) and only in a run, the game sound and the screen effects; and why the run
    /// ended.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;
        public GameObject Truck;
        public GameObject[] _MenuObjects;
        public GameObject[] _GamePlayObjects;
        public AudioSource _GameSound;
        public EffectAnimation _FuelDownCondition;
        public EffectAnimation _PerfectLandingExtraEffect;
        public EffectAnimation _CameraFlash;
        public string _GameOverReason;
        public string _GameOverReasonManual;
        public bool _MplArgGameOver;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>The game sound's volume, none while the sound is muted.</summary>
        public void SoundControle(float pVolume)
        {
            if (_GameSound != null) _GameSound.volume = DataHadler.MuteSound == 1 ? 0f : pVolume;
        }

        public void CameraFlash()
        {
            if (_CameraFlash != null) _CameraFlash.ActivateAnimation();
        }

        public void DeActivateObjects()
        {
            foreach (GameObject o in _MenuObjects) if (o != null) o.SetActive(false);
        }

        public void ActivateObjects()
        {
            foreach (GameObject o in _GamePlayObjects) if (o != null) o.SetActive(true);
        }

        /// <summary>Shows the model of the truck on screen and starts the truck's run components, the next frame.</summary>
        public IEnumerator CreateTruck()
        {
            yield return null;
            Transform container = Truck.transform.Find("TruckContainer");
            for (int i = 0; i < container.childCount; i++)
                container.GetChild(i).gameObject.SetActive(i == (int)InitialCarProperties.CarOnScreen);
            Rigidbody body = Truck.GetComponent<Rigidbody>();
            if (body != null) body.isKinematic = false;
            foreach (MonoBehaviour m in Truck.GetComponents<MonoBehaviour>()) m.enabled = true;
            CoinCollectionHandler._Truck = Truck.transform;
        }
    }

    /// <summary>A screen effect: shown and pulsing when activated, hidden again when reset.</summary>
    public class EffectAnimation : MonoBehaviour
    {
        public float _Duration = 0.5f;

        public void ActivateAnimation()
        {
            gameObject.SetActive(true);
            Animations.Fade(gameObject, 1f, 0f, _Duration, 0f, EaseEffect.linear, 0, false, false, null);
        }

        public void ResetAnimation()
        {
            Animations.StopAnimation(gameObject);
            gameObject.SetActive(false);
        }
    }

    /// <summary>The run camera: follows the truck at its offset and notes how high the truck rose over its take-off.</summary>
    public class CameraFallow : MonoBehaviour
    {
        public static CameraFallow _CameraFallow;
        public Transform _Target;
        public Vector3 _Offset = new Vector3(5f, 2f, -15f);
        public float MaxDistance;
        public float TakeOffPosition;
        Vector3 mStartPosition;

        void Awake()
        {
            _CameraFallow = this;
            mStartPosition = transform.position;
        }

        void LateUpdate()
        {
            if (_Target == null) return;
            transform.position = _Target.position + _Offset;
            MaxDistance = Mathf.Max(MaxDistance, _Target.position.y - TakeOffPosition);
        }

        public void ResetCamera()
        {
            MaxDistance = 0f;
            TakeOffPosition = 0f;
            transform.position = mStartPosition;
        }
    }

    /// <summary>Shakes the run camera: a hard landing (MaxCarHeight is the drop that counts as one) and the boost's head start.</summary>
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake _CameraShake;
        public float MaxCarHeight = 3f;
        public float _ShakeTime = 0.3f;

        void Awake()
        {
            _CameraShake = this;
        }

        public IEnumerator ShakeCamera()
        {
            yield return Shake(0.1f, _ShakeTime);
        }

        public IEnumerator HeadStartShake(float pAmount)
        {
            yield return Shake(pAmount, 1f);
        }

        IEnumerator Shake(float pAmount, float pTime)
        {
            Vector3 start = transform.localPosition;
            for (float t = 0f; t < pTime; t += Time.deltaTime)
            {
                transform.localPosition = start + Random.insideUnitSphere * pAmount;
                yield return null;
            }
            transform.localPosition = start;
        }
    }

    /// <summary>The particle and trail effects of the run and the meta screens.</summary>
    public class ParticleManager : MonoBehaviour
    {
        public static ParticleManager _Instance;
        public ParticleSystem _CoinFX, _DailyBonusFX, _TrophyFX;

        void Awake()
        {
            _Instance = this;
        }

        public void ActivateBoost(bool pOn, TrailRenderer pTrail)
        {
            if (pTrail != null) pTrail.enabled = pOn;
        }

        public void ActivateDust(bool pOn, ParticleRenderer pRenderer, ParticleEmitter pEmitter)
        {
            if (pEmitter != null) pEmitter.emit = pOn;
            if (pRenderer != null) pRenderer.enabled = pOn;
        }

        public void ActivateMagnet(bool pOn, GameObject pMagnet, OffSetManager pOffset)
        {
            if (pMagnet != null) pMagnet.SetActive(pOn);
        }

        public void CollectCoinFX(Vector3 pPosition) { Play(_CoinFX, pPosition); }
        public void DailyBonus(Vector3 pPosition) { Play(_DailyBonusFX, pPosition); }
        public void GenerateTrophy(Vector3 pPosition) { Play(_TrophyFX, pPosition); }

        void Play(ParticleSystem pFX, Vector3 pPosition)
        {
            if (pFX == null) return;
            pFX.transform.position = pPosition;
            pFX.Play();
        }
    }
}
