using System.Collections;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>Distance driven from the start (metres = units along x) and the run's score: distance × the truck's score level, plus landing bonuses.</summary>
    public class ScoreHandler : MonoBehaviour
    {
        public static ScoreHandler Instance;
        public int Score;
        public float DistanceTravel;
        float mfStartX;
        bool mbStarted;

        void Update()
        {
            if (DataHadler.GamePause || DataHadler.GameOver) return;
            if (!mbStarted) { mfStartX = transform.position.x; mbStarted = true; }
            DistanceTravel = Mathf.Max(DistanceTravel, transform.position.x - mfStartX);
            int level = InitialCarProperties.GetCurScoreMultiplier(InitialCarProperties.CarOnScreen) - 2 * (int)InitialCarProperties.CarOnScreen;
            Score = (int)DistanceTravel * Mathf.Max(level, 1) + DataHadler.landingBonusAmount;
        }

        public void ResetScore()
        {
            Score = 0;
            DistanceTravel = 0f;
            mbStarted = false;
        }
    }

    /// <summary>
    /// Drains the fuel while DataHadler.StartFuelDraining is set (a bigger tank level drains
    /// slower). Empty: FuelOver, the HUD's refuel pop-up, and the game-over screen once the truck's
    /// 9 s countdown has run out without a refill.
    /// </summary>
    public class FuelHandler : MonoBehaviour
    {
        public static FuelHandler Instance;
        /// <summary>Seconds a level-1 tank lasts.</summary>
        public float _FuelTime = 60f;

        void Update()
        {
            if (DataHadler.GamePause || DataHadler.GameOver || !DataHadler.StartFuelDraining) return;
            GameSceneGUIHandler hud = GameSceneGUIHandler._ScrGameSceneGUIHanderInstance;
            if (!DataHadler.FuelOver)
            {
                int level = InitialCarProperties.GetCurFuelCapacity(InitialCarProperties.CarOnScreen) - 2 * (int)InitialCarProperties.CarOnScreen;
                DataHadler.RemainingFuel -= Time.deltaTime / (_FuelTime * (1f + 0.25f * (level - 1)));
                if (DataHadler.RemainingFuel <= 0f)
                {
                    DataHadler.RemainingFuel = 0f;
                    DataHadler.FuelOver = true;
                    MissionData.FuelEndDie = true;
                    if (hud != null) hud.FuelOverPopUp();
                }
            }
            else if (CarController.Inctance != null && CarController.Inctance._CountDown <= 0f && hud != null)
            {
                hud.GameOverScreen();
            }
        }

        public void ResetFuel()
        {
            DataHadler.RemainingFuel = 1f;
            DataHadler.FuelOver = false;
            DataHadler.FuelOverPopUp = false;
        }
    }

    /// <summary>Boost: while some is left the truck runs on the boosted torque; it burns for a time set by the truck's stunt level.</summary>
    public class BoostHandler : MonoBehaviour
    {
        public static BoostHandler Instance;
        /// <summary>Seconds a full boost lasts.</summary>
        public float _BoostTime = 5f;
        float mfNormalTorque, mfNormalSpeed;

        public float BoostRemaining
        {
            get { return DataHadler.RemainingBoost; }
            set { DataHadler.RemainingBoost = Mathf.Clamp01(value); }
        }

        void Update()
        {
            if (!DataHadler.StartBoost || DataHadler.GamePause) return;
            BoostRemaining -= Time.deltaTime / _BoostTime;
            if (BoostRemaining <= 0f) EndBoost();
        }

        public void NormalSpeed(float pTorque, float pSpeed)
        {
            mfNormalTorque = pTorque;
            mfNormalSpeed = pSpeed;
        }

        public void StartBoost()
        {
            DataHadler.StartBoost = true;
        }

        public void HeadStartBoost()
        {
            BoostRemaining = 1f;
            MissionData.HeadStartUsed = true;
            StartBoost();
        }

        public void EndBoost()
        {
            BoostRemaining = 0f;
            DataHadler.StartBoost = false;
            if (CarController.Inctance != null)
            {
                CarController.Inctance._MaxTorque = mfNormalTorque;
                CarController.Inctance._MaxForwardSpeed = mfNormalSpeed;
            }
        }

        public void ResetBoost()
        {
            EndBoost();
        }
    }

    /// <summary>
    /// The truck's health: a hit on an obstacle costs health (less with a higher damage level); at
    /// none left the truck is crashed. Coins heal (CoinCollectionHandler counts them here).
    /// </summary>
    public class CarDamageHandler : MonoBehaviour
    {
        public static CarDamageHandler Instance;
        public ParticleSystem GroundEffectParticle;
        public ParticleSystem _SmokeParticle;
        public int CoinCollectedForHealth;
        public TruckTopCollision _TruckTopCollision;

        void OnCollisionEnter(Collision other)
        {
            if (DataHadler.GameOver || DataHadler.TruckDamaged || !other.collider.CompareTag("Obstacle")) return;
            int level = InitialCarProperties.GetCurDamageResistance(InitialCarProperties.CarOnScreen) - 2 * (int)InitialCarProperties.CarOnScreen;
            DataHadler.TruckHealth = Mathf.Clamp01(DataHadler.TruckHealth - 0.25f / Mathf.Max(level, 1));
            MissionData.TruckDamageCount++;
            GameSceneGUIHandler hud = GameSceneGUIHandler._ScrGameSceneGUIHanderInstance;
            if (hud != null) StartCoroutine(hud.DamagePopup());
            if (DataHadler.TruckHealth <= 0f && _TruckTopCollision != null) _TruckTopCollision.TruckCrash();
        }

        public void ResetCarHealth()
        {
            DataHadler.TruckHealth = 1f;
            DataHadler.TruckDamaged = false;
            CoinCollectedForHealth = 0;
        }

        /// <summary>Dust of a slam landing: on, with more particles for a higher drop.</summary>
        public void UpdateParticles(bool pOn, int pAmount)
        {
            if (GroundEffectParticle == null) return;
            if (pOn) GroundEffectParticle.Emit(pAmount); else GroundEffectParticle.Stop();
        }
    }

    /// <summary>
    /// Counts the truck's turns in the air: a full 360° turn is a flip. On landing the flips of
    /// the jump are added to the run's counts (SetInitialValue starts a new jump).
    /// </summary>
    public class CountRotation : MonoBehaviour
    {
        public static CountRotation Instance;
        public int _FlipCount;
        float mfTurned, mfLastAngle;

        void Update()
        {
            if (CarController.Inctance == null || CarController.Inctance.IsGrounded || DataHadler.GamePause) return;
            float angle = Pitch();
            mfTurned += Mathf.DeltaAngle(mfLastAngle, angle);
            mfLastAngle = angle;
            if (Mathf.Abs(mfTurned) >= 360f)
            {
                if (mfTurned > 0f) MissionData.LeftRotationCount++; else MissionData.RightRotationCount++;
                mfTurned -= Mathf.Sign(mfTurned) * 360f;
                _FlipCount++;
                DataHadler.TotalActualFlip++;
                DataHadler.OneGameFlipCount++;
            }
        }

        public void SetInitialValue()
        {
            DataHadler.TotalRotaion = _FlipCount;
            _FlipCount = 0;
            mfTurned = 0f;
            mfLastAngle = Pitch();
        }

        /// <summary>The truck's nose angle in the side view (the x-y plane).</summary>
        float Pitch()
        {
            return Mathf.Atan2(transform.forward.y, transform.forward.x) * Mathf.Rad2Deg;
        }
    }

    /// <summary>
    /// The truck's roof: touching the road with it crashes the truck and offers the revive. When
    /// the platform has ended the session the run is over at once: the game-over screen.
    /// </summary>
    public class TruckTopCollision : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Path")) TruckCrash();
        }

        public void TruckCrash()
        {
            if (DataHadler.GameOver || DataHadler.TruckDamaged) return;
            DataHadler.TruckDamaged = true;
            MissionData.PlayerTopDownDieCount++;
            GameSceneGUIHandler hud = GameSceneGUIHandler._ScrGameSceneGUIHanderInstance;
            if (hud == null) return;
            hud.DisablePauseBtn();
            bool ended = GameManager.Instance != null && GameManager.Instance._MplArgGameOver;
            BlinkAnimation.Instance.BlinkText(ended ? "GameOver" : "Revive");
            BlinkAnimation.Instance.PlayAnimation(0.3f);
            if (ended) DataHadler.GameOver = true;
            hud._ScreenHandler.LoadScreen(ended ? "GameOver" : "ReviveScreen", false, 0.5f);
        }
    }

    /// <summary>Height of the truck above the road, for the slam-down.</summary>
    public class HealthTest : MonoBehaviour
    {
        public float _CarDistance;
        public LayerMask _PathLayer = 1 << 10;

        void Update()
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, _PathLayer)) _CarDistance = hit.distance;
        }
    }

    /// <summary>The truck's per-type set-up: torque and top speed by the truck.</summary>
    public class CarProperty
    {
        public void SetCarProperty(CarType pCar)
        {
            CarController car = CarController.Inctance;
            if (car == null) return;
            car._MaxTorque = 60f + 5f * (int)pCar;
            car._MaxForwardSpeed = 90f + 5f * (int)pCar;
        }
    }

    /// <summary>Keeps the magnet pickup's effect on the truck for its time (the truck's _MagnetPowerUpTime), then takes it off; it holds no data of its own.</summary>
    public class OffSetManager : MonoBehaviour
    {
        void Update()
        {
            CarController car = CarController.Inctance;
            if (car == null || car._MagnetPowerUpTime <= 0f || DataHadler.GamePause) return;
            car._MagnetPowerUpTime -= Time.deltaTime;
            if (car._MagnetPowerUpTime <= 0f) car.DeLoadPowerUp();
        }
    }

    /// <summary>Turns the truck on show in the menu slowly round.</summary>
    public class ObjectRotation : MonoBehaviour
    {
        public Transform _player;
        public float _Speed = 20f;
        float mfAngle;

        void Update()
        {
            if (_player == null) return;
            mfAngle += _Speed * Time.deltaTime;
            _player.Rotate(0f, _Speed * Time.deltaTime, 0f);
        }

        /// <summary>A new truck on show starts its turn again.</summary>
        public void ResetValue() { mfAngle = 0f; }
    }

    /// <summary>The obstacles of a road segment: shown again when the segment is reused.</summary>
    public class Obstacles_Handler : MonoBehaviour
    {
        public void Reset_Obstacles()
        {
            foreach (Transform child in transform) child.gameObject.SetActive(true);
        }
    }

    public enum ePowerType { Nitro, Health, Magnet }
}
