///<summary>
/// Class for control the truck driving.
///<summary>

using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MonsterTruck
{

    /// <summary>
    /// Drives a side-on monster truck through Unity physics. Awake publishes shared instances,
    /// Start configures the body and wheels, Update tracks ground state and air control, and
    /// FixedUpdate applies drive torque or braking. Pause, switch, revive and reset each rewrite
    /// the body and all four wheels together.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        #region PRIVATE MEMBER DECLARATIONS
        /// <summary>
        /// Set in Awake and read through Inctance. If more than one car wakes, the last one to run
        /// Awake is the one stored.
        /// </summary>
        public static CarController _ScrCarController;
        /// <summary>
        /// Written to the rigidbody in Start, ReviveCar and ResetCar, so changing it in the
        /// inspector affects all three.
        /// </summary>
        public Vector3 _CenterOfMass;

        /// <summary>
        /// Speed is read from the rear-left wheel. Airborne detection uses only the two right-side
        /// wheels (front-right and rear-right).
        /// </summary>
        public WheelCollider _FLWheelCollider;
        public WheelCollider _FRWheelCollider;
        public WheelCollider _RLWheelCollider;
        public WheelCollider _RRWheelCollider;

        /// <summary>
        /// Taken from the transform in Awake; ResetCar moves the truck back to this pose.
        /// </summary>
        private Vector3 CarInitialPosition;
        private Vector3 CarInitialRotation;
        /// <summary>
        /// Filled together with mVec3VelocityOnPause by Pause and PauseForSwitch, and written back
        /// by Resume and ResumFromSwitch.
        /// </summary>
        private Vector3 mVec3AngularVelocity;

        /// <summary>
        /// Set on every airborne frame and cleared on the first grounded frame or by a path hit, so
        /// landing effects run at most once per jump.
        /// </summary>
        public bool CameraCanBeShake;
        public bool mbDefaultRotationCanBeApply;
        /// <summary>
        /// While true, Update, FixedUpdate and LateUpdate skip driving and sound work.
        /// PauseForSwitch sets it and ResumFromSwitch clears it.
        /// </summary>
        public bool switchScene;

        /// <summary>
        /// Rounded km/h taken from the rear-left wheel's rpm. It is recomputed every frame, even
        /// while paused.
        /// </summary>
        private float mfCurrentSpeed;
        private float mfValueForCalculateCurrentSpeed;
        /// <summary>
        /// Distance of the last downward ray hit. When the ray misses, the previous value is kept.
        /// </summary>
        private float mfdistance;

        /// <summary>
        /// The four wheel torques saved by Pause, restored by Resume unless the game is over.
        /// </summary>
        private float mfRLMotorTorqueOnPause;
        private float mfRRMotorTorqueOnPause;
        private float mfFLMotorTorqueOnPause;
        private float mfFRMotorTorqueOnPause;

        private Vector3 mVec3VelocityOnPause;

        private Rigidbody mRigidbody;
        private Transform mTruck;
        private CountRotation mScrCountRotation;
        public CarProperty mScrCarPropInstance;
        private FuelHandler mScrfuelHandlerInctance;

        #endregion

        #region DATAMEMBERS
        private float mfDefaltMaxVelocity = 0.5f;
        public CarDamageHandler Instance;

        private WheelHit hit;
        private RaycastHit mRayHit;
        /// <summary>
        /// Given the bit for layer 10 alone in Start, so the ray in Update hits nothing on other
        /// layers.
        /// </summary>
        private LayerMask mlayer;
        public GameObject Magnet;
        public ParticleEmitter DustParticle;
        public TrailRenderer BoostRender;
        private ParticleRenderer DustParticleRenderer;
        /// <summary>
        /// Circumference times rpm gives metres per minute, and times 60/1000 this becomes km/h.
        /// With a radius of 0.5 and 300 rpm: 2π·0.5·0.06 = 0.1885, times 300 = 56.5, rounded to 57.
        /// </summary>
        private float mftoKmperhour = 0.06f;
        /// <summary>
        /// Brake used during the countdown after fuel, damage or game over, and while paused.
        /// </summary>
        private float mfbrake = 10000f;
        /// <summary>
        /// Much heavier brake applied once the countdown reaches zero, holding the truck still.
        /// </summary>
        private float mfbrakeGameOver = 1000000f;
        /// <summary>
        /// Used only as the top speed in EngineSound's pitch formula.
        /// </summary>
        private float mfMaxSpeed = 70f;
        public OffSetManager _OffsetManger;
        private AudioSource maudio;
        private SoundHandler shInstance;

        /// <summary>
        /// Start passes the inspector values of this field and _MaxTorque to
        /// BoostHandler.NormalSpeed before InitialSpeed overwrites them with 90 and 60.
        /// </summary>
        public float _MaxForwardSpeed = 100f;
        public float _MaxReverseSpeed = 50f;
        /// <summary>
        /// Air input is applied only while the body's angular speed is below this.
        /// </summary>
        public float _MaxAngularVelocity = 2f;
        public float _MaxTorque = 20f;

        public bool mbIsgrounded = true;
        [SerializeField]
        private float _CarMaxDummySpeed = 20f;
        private float mDummyValue;
        /// <summary>
        /// Seconds of grace before StopCar. FixedUpdate resets it to 9 on every normal step, so the
        /// 10 here lasts only until the first one.
        /// </summary>
        public float _CountDown = 10f;

        public string _CountDownString;

        /// <summary>
        /// Copied from the rear-left wheel in Awake so CarMovement can undo the boost curve that
        /// Test applies.
        /// </summary>
        private WheelFrictionCurve mNormalFriction;
        /// <summary>
        /// A struct built field by field in Awake. All five fields are set, so none keeps its
        /// default zero.
        /// </summary>
        private WheelFrictionCurve mBoostFriction;
        public HealthTest _HealthTest;
        private GameObject truck;
        public GameObject _Magnet;
        public GameObject _Boost;
        public GameObject _Health;
        public CarDamageHandler _CarDamageHandler;
        public TruckTopCollision _TruckTopCollision;
        public LayerMask _PathLayer;

        /// <summary>
        /// Engine volumes: 0.6 while boosting, 0.3 at normal drive, and the pair UpdateSound
        /// alternates between when fuel runs out.
        /// </summary>
        private float mMaxValues = 0.6f;
        private float mAvarageValues = 0.3f;
        private float mMinFuelValues = 0.001f;
        /// <summary>
        /// Multiplies _MaxTorque and _MaxForwardSpeed in CarMovement: with a torque of 60 each
        /// wheel gets 6000, and the drive cap is 100·90 = 9000.
        /// </summary>
        private float mNormalSpeedMul = 100f;
        /// <summary>
        /// False while airborne, so that the first grounded frame can start the boost-on-landing
        /// burst once.
        /// </summary>
        private bool mAngleTest = true;
        /// <summary>
        /// Boost counterpart of mNormalSpeedMul used in Test: a torque of 60 gives each wheel
        /// 120000.
        /// </summary>
        private float mSpeedMul = 2000f;
        private float mSpeed = 50f;
        #endregion

        #region PROPERTIES
        public static CarController Inctance
        {
            get { return _ScrCarController; }
        }

        public float CarSpeed
        {
            get { return mfCurrentSpeed; }
        }

        public float AirDistance
        {
            get { return mfdistance; }
        }

        public bool IsGrounded
        {
            get { return mbIsgrounded; }
        }

        public CarProperty CarPropInstance
        {
            get { return mScrCarPropInstance; }
        }
        #endregion

        #region AWAKE

        /// <summary>
        /// Other scripts read the static instances set here, so this must run before their Start.
        /// GameObject.Find returns null if no object is named CarSound, and GetComponent would then
        /// throw.
        /// </summary>
        private void Awake()
        {
            // Records the start time as DateTime ticks, in 100 ns units.
            JsonDataInputHandler.mInstance._ActualGameStartTime = System.DateTime.Now.Ticks;
            shInstance = SoundHandler.Instance;
            maudio = GameObject.Find("CarSound").GetComponent<AudioSource>();

            mTruck = transform;
            _ScrCarController = this;

            CarInitialPosition = transform.position;
            CarInitialRotation = transform.eulerAngles;

            // Publishes sibling components as shared instances. CarDamageHandler instead comes
            // from the inspector field Instance, not from this object.
            ScoreHandler.Instance = GetComponent<ScoreHandler>();
            FuelHandler.Instance = GetComponent<FuelHandler>();
            CountRotation.Instance = GetComponent<CountRotation>();
            BoostHandler.Instance = GetComponent<BoostHandler>();
            CarDamageHandler.Instance = Instance;

            InputHandler.instance.carinstance = _ScrCarController;

            DustParticleRenderer = DustParticle.GetComponent<ParticleRenderer>();

            // Must be read before Test ever swaps in mBoostFriction, or the boost curve would
            // become the curve treated as normal.
            mNormalFriction = _RLWheelCollider.forwardFriction;
            mBoostFriction.extremumSlip = 1f;
            mBoostFriction.extremumValue = 1.0f;
            mBoostFriction.asymptoteSlip = 0.8f;
            mBoostFriction.asymptoteValue = 0.5f;
            mBoostFriction.stiffness = 1.0f;
        }
        #endregion

        /// <summary>
        /// Subscribed in Start, so ending the session sends the truck through GameOver and
        /// TruckCrash.
        /// </summary>
        private void SessionEnd(DALVORIXNotificationEventArgs args)
        {
            GameOver();
        }

        void Start()
        {
            // Walks Car → BodyCollider → CarCollectable. If any link is missing, the chain throws
            // here, and the magnet methods need this object.
            truck = GameObject.FindGameObjectWithTag("Car").transform.Find("BodyCollider").Find("CarCollectable").gameObject;
            DALVORIXInputHandler.mInstance.InitPowerUp(mTruck, true);
            Session.Instance.GameEnd += SessionEnd;

            mlayer.value = (1 << 10);
            mScrCountRotation = CountRotation.Instance;
            // A fresh CarProperty replaces whatever the inspector assigned, before SetCarProperty
            // fills it.
            mScrCarPropInstance = new CarProperty();
            mRigidbody = GetComponent<Rigidbody>();
            mRigidbody.centerOfMass = _CenterOfMass;
            // Computed once, so a wheel radius changed later does not affect CarSpeed.
            mfValueForCalculateCurrentSpeed = 2 * Mathf.PI * _RLWheelCollider.radius * mftoKmperhour;
            mScrCarPropInstance.SetCarProperty(InitialCarProperties.CarOnScreen);
            CountRotation.Instance.enabled = true;
            BoostHandler.Instance.enabled = true;
            FuelHandler.Instance.enabled = true;
            ScoreHandler.Instance.enabled = true;
            CarDamageHandler.Instance.enabled = true;
            mScrfuelHandlerInctance = FuelHandler.Instance;
            // Receives the inspector speed values, because InitialSpeed runs only after this call.
            BoostHandler.Instance.NormalSpeed(_MaxTorque, _MaxForwardSpeed);
            ParticleManager._Instance.ActivateBoost(false, BoostRender);

            InitialSpeed();
        }

        #region UPDATE

        void Update()
        {
            // Measures height above layer 10 within 50 units, for AirDistance.
            if (Physics.Raycast(mTruck.position, Vector3.down, out mRayHit, 50f, mlayer))
            {
                mfdistance = mRayHit.distance;
            }

            mfCurrentSpeed = Mathf.Round(mfValueForCalculateCurrentSpeed * _RLWheelCollider.rpm);
            if (!DataHadler.GamePause && !DataHadler.GameOver && !DataHadler.TruckDamaged && !switchScene)
            {
                // Runs before CarAirRotationControl, so on a landing frame the perfect-landing
                // bonus reads _FlipCount before the grounded branch resets it to 0.
                CheckForCarNotGrounded();
            }

            if (!DataHadler.GameOver && !DataHadler.GamePause && !DataHadler.TruckDamaged && !switchScene)
            {
                CarAirRotationControl();
            }

            // Unlike the other updates, this still runs after game over, so the volume drops once
            // the game ends.
            if (!DataHadler.GamePause && !switchScene)
            {
                UpdateSound();
            }
        }

        /// <summary>
        /// Chooses the engine volume. On the ground with fuel it is 0.6 while boosting and 0.3
        /// otherwise. Out of fuel, it uses mSound, which RandomSoundEffect toggles every 0.1 s. In
        /// the air or after game over, it uses mMinValues.
        /// </summary>
        private void UpdateSound()
        {
            // Unity's overloaded null test also treats a destroyed AudioSource as missing.
            if (!(maudio))
            {
                return;
            }

            if (mbIsgrounded && !DataHadler.GameOver)
            {
                if (DataHadler.RemainingFuel > mMinFuelValues)
                {
                    if (BoostHandler.Instance.BoostRemaining < 0.001f)
                    {
                        maudio.volume = mAvarageValues;
                    }
                    else
                    {
                        maudio.volume = mMaxValues;
                    }
                }
                else
                {
                    maudio.volume = mSound;
                    // The IsInvoking guard keeps repeated frames from stacking more than one
                    // repeating toggle.
                    if (!IsInvoking("RandomSoundEffect"))
                    {
                        InvokeRepeating("RandomSoundEffect", 0.1f, 0.1f);
                    }
                }
            }
            else
            {
                maudio.volume = mMinValues;
            }
        }

        /// <summary>
        /// Gives the volume one last update when the component is disabled.
        /// </summary>
        void OnDisable()
        {
            UpdateSound();
        }

        /// <summary>
        /// Flips between 0.6 and 0.3 on each call, making a sputter every 0.1 s.
        /// </summary>
        void RandomSoundEffect()
        {
            mSound = mSoundDown ? mMaxValues : mAvarageValues;
            mSoundDown = !mSoundDown;
        }
        #endregion
        #region FIXED UPDATE
        /// <summary>
        /// Normal driving applies torque and clears brakes. When fuel is out, the truck is damaged
        /// or the game is over, the countdown runs: the light brake while it is above 0, then
        /// StopCar.
        /// </summary>
        void FixedUpdate()
        {
            
            if (!DataHadler.GamePause && !switchScene)
            {
                if (!DataHadler.GameOver && !DataHadler.FuelOver && !DataHadler.TruckDamaged)
                {
                    CarMovement();
                    RemoveBreak();
                    _CountDown = 9f;
                    _CountDownString = string.Empty;
                }
                else
                {
                    _CountDown -= Time.deltaTime;
                    // Formatted as a whole number; 8.6 left shows as "9".
                    _CountDownString = _CountDown.ToString("f0");
                    if (_CountDown > 0)
                    {
                        FuelOverSpeed();
                    }
                    else
                    {
                        StopCar();
                    }
                }
            }
            // Outside the pause and switch checks, so a pending drop onto the surface continues in
            // either state.
            if (mLoad)
            {
                LoadVehicaleToSurface();
            }
        }
        #endregion
        #region LATE UPDATE
        /// <summary>
        /// Updates the engine pitch every unpaused frame, after the physics and Update steps.
        /// </summary>
        void LateUpdate()
        {
            if (!DataHadler.GamePause && !switchScene)
            {
                if (!DataHadler.GameOver)
                {
                    EngineSound(mfCurrentSpeed, mfMaxSpeed);
                }
                else
                {
                    EngineSound(mfCurrentSpeed, mfMaxSpeed);
                }
            }
        }
        #endregion

        #region CAR MOVEMENT
        /// <summary>
        /// Per-step drive used only while the boost is empty. While the boost lasts, torque and
        /// friction come from Test, which is called in Update.
        /// </summary>
        void CarMovement()
        {
            // Keeps a grounded truck moving: an x velocity of 18 is set to 25 straight away,
            // whatever the wheels are doing.
            if (mRigidbody.velocity.x <= _CarMaxDummySpeed && mbIsgrounded)
            {
                mDummyValue += 100 * Time.deltaTime;
                mRigidbody.velocity = new Vector3(_CarMaxDummySpeed + 5f, mRigidbody.velocity.y, mRigidbody.velocity.z);
            }
            else
            {
                mDummyValue = 0f;
            }
            if (BoostHandler.Instance.BoostRemaining < 0.01f)
            {
                if (mRigidbody.velocity.x < 0)
                {
                    _RLWheelCollider.motorTorque = mNormalSpeedMul * 100;
                    _RRWheelCollider.motorTorque = mNormalSpeedMul * 100;
                    _FLWheelCollider.motorTorque = mNormalSpeedMul * 100;
                    _FRWheelCollider.motorTorque = mNormalSpeedMul * 100;
                }

                // Drives until x velocity reaches mNormalSpeedMul·_MaxForwardSpeed, for example
                // 9000. This branch also clears brakes and restores normal friction.
                if (mRigidbody.velocity.x < mNormalSpeedMul * _MaxForwardSpeed)
                {
                    _RLWheelCollider.motorTorque = mNormalSpeedMul * _MaxTorque;
                    _RRWheelCollider.motorTorque = mNormalSpeedMul * _MaxTorque;
                    _FLWheelCollider.motorTorque = mNormalSpeedMul * _MaxTorque;
                    _FRWheelCollider.motorTorque = mNormalSpeedMul * _MaxTorque;
                    _RLWheelCollider.steerAngle = 0;
                    _RRWheelCollider.steerAngle = 0;
                    _FLWheelCollider.steerAngle = 0;
                    _FRWheelCollider.steerAngle = 0;
                    _RLWheelCollider.brakeTorque = 0f;
                    _RRWheelCollider.brakeTorque = 0f;
                    _FLWheelCollider.brakeTorque = 0f;
                    _FRWheelCollider.brakeTorque = 0f;
                    _RLWheelCollider.forwardFriction = mNormalFriction;
                    _RRWheelCollider.forwardFriction = mNormalFriction;
                    _FLWheelCollider.forwardFriction = mNormalFriction;
                    _FRWheelCollider.forwardFriction = mNormalFriction;
                }
                else
                {
                    _RLWheelCollider.motorTorque = 0;
                    _RRWheelCollider.motorTorque = 0;
                    _FLWheelCollider.motorTorque = 0;
                    _FRWheelCollider.motorTorque = 0;
                }
            }
            // Front steering is held at zero on every step, boosted or not.
            _FLWheelCollider.steerAngle = 0;
            _FRWheelCollider.steerAngle = 0;

            
        }

        /// <summary>
        /// The light brake used during the countdown; motor torque is cut so the brakes act alone.
        /// </summary>
        void FuelOverSpeed()
        {
            _RLWheelCollider.motorTorque = 0f;
            _RRWheelCollider.motorTorque = 0f;
            _FLWheelCollider.motorTorque = 0f;
            _FRWheelCollider.motorTorque = 0f;
            _RLWheelCollider.brakeTorque = mfbrake;
            _RRWheelCollider.brakeTorque = mfbrake;
            _FLWheelCollider.brakeTorque = mfbrake;
            _FRWheelCollider.brakeTorque = mfbrake;
        }

        /// <summary>
        /// Applies mfbrakeGameOver once the countdown is over, holding the truck in place.
        /// </summary>
        void StopCar()
        {
            _RLWheelCollider.motorTorque = 0f;
            _RRWheelCollider.motorTorque = 0f;
            _FLWheelCollider.motorTorque = 0f;
            _FRWheelCollider.motorTorque = 0f;
            _RLWheelCollider.brakeTorque = mfbrakeGameOver;
            _RRWheelCollider.brakeTorque = mfbrakeGameOver;
            _FLWheelCollider.brakeTorque = mfbrakeGameOver;
            _FRWheelCollider.brakeTorque = mfbrakeGameOver;
        }
        #endregion
        #region CAR AIR ROTATION

        /// <summary>
        /// Mirrors whether _Boost is active, so SetActive is called only when the boost state
        /// changes.
        /// </summary>
        bool mEffectEnable;
        /// <summary>
        /// In the air, input beyond ±0.3 spins the body about -z at 3.9 per unit of input; input 1
        /// gives (0, 0, -3.9). On the ground, the truck is pinned to z = 1.25 with yaw 90 and no
        /// roll, and the boost drive runs.
        /// </summary>
        void CarAirRotationControl()
        {
            if (BoostHandler.Instance.BoostRemaining >= 0.01f)
            {
                if (!mEffectEnable)
                {
                    _Boost.SetActive(true);
                    mEffectEnable = true;
                }
            }
            else if (mEffectEnable)
            {
                _Boost.SetActive(false);
                mEffectEnable = false;
            }

            if (!mbIsgrounded)
            {
                if (mRigidbody.angularVelocity.magnitude < _MaxAngularVelocity)
                {
                    if (Mathf.Abs(InputHandler.GetInput) > 0.3f)
                    {
                        mRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationZ;
                        mRigidbody.angularVelocity = -Vector3.forward * InputHandler.GetInput * 3.9f;
                    }
                    else
                    {
                        mRigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
                                                 RigidbodyConstraints.FreezeRotationX |
                                                 RigidbodyConstraints.FreezeRotationZ;
                        // With no air input, the truck stays on the z = 1.25 lane while airborne
                        // too.
                        transform.position = new Vector3(transform.position.x, transform.position.y, 1.25f);
                    }
                    }

                mAngleTest = false;
            }
            else //Running on the road
            {
                mRigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
                                         RigidbodyConstraints.FreezeRotationX |
                                         RigidbodyConstraints.FreezeRotationZ;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90f, 0f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 1.25f);
                // On the first grounded frame after a jump, if boost remains, the camera shakes
                // and the short BoostOnLand burst starts.
                if (!mAngleTest)
                {
                    mAngleTest = true;
                if (BoostHandler.Instance.BoostRemaining >= 0.01f)
                {
                    StartCoroutine(CameraShake._CameraShake.HeadStartShake(0.02f));
                    StartCoroutine(BoostOnLand());
                }
                }
                if (BoostHandler.Instance.BoostRemaining >= 0.01f)
                {
                    // Called on every grounded frame while boost remains, so its camera shake
                    // repeats each frame.
                    Test();
                }
                mScrCountRotation._FlipCount = 0;
            }
        }

        /// <summary>
        /// Boost drive: torque is mSpeedMul times _MaxTorque (2000·60 = 120000 per wheel) below
        /// mSpeedMul·_MaxForwardSpeed, with the boost friction curve. CarMovement puts normal
        /// friction back once the boost is empty.
        /// </summary>
        void Test()
        {
            StartCoroutine(CameraShake._CameraShake.HeadStartShake(0.02f));
            if (mRigidbody.velocity.x < 0)
            {
                _RLWheelCollider.motorTorque = mSpeedMul * 100;
                _RRWheelCollider.motorTorque = mSpeedMul * 100;
                _FLWheelCollider.motorTorque = mSpeedMul * 100;
                _FRWheelCollider.motorTorque = mSpeedMul * 100;

            }

            if (mRigidbody.velocity.x < mSpeedMul * _MaxForwardSpeed)
            {
                _RLWheelCollider.motorTorque = mSpeedMul * _MaxTorque;
                _RRWheelCollider.motorTorque = mSpeedMul * _MaxTorque;
                _FLWheelCollider.motorTorque = mSpeedMul * _MaxTorque;
                _FRWheelCollider.motorTorque = mSpeedMul * _MaxTorque;
                _RLWheelCollider.steerAngle = 0;
                _RRWheelCollider.steerAngle = 0;
                _FLWheelCollider.steerAngle = 0;
                _FRWheelCollider.steerAngle = 0;
            }
            _RLWheelCollider.forwardFriction = mBoostFriction;
            _RRWheelCollider.forwardFriction = mBoostFriction;
            _FLWheelCollider.forwardFriction = mBoostFriction;
            _FRWheelCollider.forwardFriction = mBoostFriction;
        }


        #endregion

        #region PATH COLLISION
        /// <summary>
        /// A contact counts as landing only when a Path-tagged collider touches this car's
        /// CarBody-tagged collider in the first contact point. Clearing CameraCanBeShake here means
        /// a body hit skips the landing effects in CheckForCarNotGrounded.
        /// </summary>
        void OnCollisionEnter(Collision other)
        {
            if (other.contacts.Length > 0)
            {

                if (other.collider.CompareTag("Path") && other.contacts[0].thisCollider.CompareTag("CarBody"))
                {
                    mScrCountRotation.SetInitialValue();
                    CameraFallow._CameraFallow.MaxDistance = 0;
                    mbIsgrounded = true;
                    CameraCanBeShake = false;
                    ParticleManager._Instance.ActivateDust(false, DustParticleRenderer, DustParticle);
                }
            }
        }

        /// <summary>
        /// Plays the same sound, ground particles and camera shake as a high landing, for callers
        /// outside this class.
        /// </summary>
        public void PerfectLadingEffects()
        {

            shInstance.PlayAudio(shInstance.gpIntroSound, true);
            CarDamageHandler.Instance.GroundEffectParticle.Play();
            StartCoroutine(CameraShake._CameraShake.ShakeCamera());
        }

        /// <summary>
        /// Treats the truck as airborne when both right-side wheels are off the ground. On the
        /// first airborne frame, it turns off dust and trail, records the takeoff height, resets
        /// rotation counting and gives a 0.5 spin nudge. When a wheel touches again, it turns
        /// effects back on and judges the landing.
        /// </summary>
        void CheckForCarNotGrounded()
        {
            if (!_FRWheelCollider.isGrounded && !_RRWheelCollider.isGrounded)
            {
                CameraCanBeShake = true;
                if (mbIsgrounded)
                {
                    // Dust is switched off here only on machines with at least four processors.
                    if (DataHadler.MachineProcessorCount >= 4)
                    {
                        ParticleManager._Instance.ActivateDust(false, DustParticleRenderer, DustParticle);
                    }
                    ParticleManager._Instance.ActivateBoost(false, BoostRender);
                    mbIsgrounded = false;

                    CameraFallow._CameraFallow.TakeOffPosition = mTruck.position.y;
                    mScrCountRotation.SetInitialValue();
                    // When the truck's right axis points more than 0.6 upward, the nudge is about
                    // -z; otherwise it is about +z.
                    if (mTruck.right.y > 0.6f)
                    {
                        mRigidbody.angularVelocity = -Vector3.forward * 0.5f;
                        mRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationZ;
                    }
                    else
                    {
                        mRigidbody.angularVelocity = Vector3.forward * 0.5f;
                        mRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationZ;
                    }
                }
            }
            else
            {
                if (!mbIsgrounded)
                {
                    ParticleManager._Instance.ActivateDust(true, DustParticleRenderer, DustParticle);
                    if (DataHadler.StartBoost)
                        ParticleManager._Instance.ActivateBoost(true, BoostRender);
                    mbIsgrounded = true;
                }

                if (CameraCanBeShake)
                {
                    CameraCanBeShake = false;
                    // Landing effects fire only when the camera's recorded MaxDistance reached
                    // MaxCarHeight. BoostOnLand then starts at any landing angle.
                    if (CameraFallow._CameraFallow.MaxDistance >= CameraShake._CameraShake.MaxCarHeight / 1f)
                    {
                        shInstance.PlayAudio(shInstance.gpIntroSound, true);
                        CarDamageHandler.Instance.GroundEffectParticle.Play();
                        StartCoroutine(CameraShake._CameraShake.ShakeCamera());
                        // A perfect landing needs the nose (forward, as the truck is held at a
                        // yaw of 90) within about 18 degrees of world x (0.95 = cos 18.2°). Only
                        // then are the landing count, pop-ups and rotation bonus awarded.
                        if (mTruck.forward.x > 0.95)
                        {
                            ParticleManager._Instance.ActivateBoost(true, BoostRender);
                            MissionData.PerfectLandingCount++;
                            // The stunt bonus counts perfect landings by the flips of the jump: none
                            // earns 0 % extra, one 20 %, two 50 %, three 80 %, more 100 %.
                            int flips = mScrCountRotation._FlipCount;
                            if (flips == 0) DataHadler._PerfectLadingCount0++;
                            else if (flips == 1) DataHadler._PerfectLadingCount20++;
                            else if (flips == 2) DataHadler._PerfectLadingCount50++;
                            else if (flips == 3) DataHadler._PerfectLadingCount80++;
                            else DataHadler._PerfectLadingCount100++;
                            GameSceneGUIHandler._ScrGameSceneGUIHanderInstance.PefectLandingPopUp();
                            GameSceneGUIHandler._ScrGameSceneGUIHanderInstance.ShowBonusPopUp(DataHadler.TotalRotaion);
                        }
                        StartCoroutine(BoostOnLand());
                    }
                    // Cleared after every landing so the next jump measures its own height.
                    CameraFallow._CameraFallow.MaxDistance = 0;
                    mScrCountRotation.SetInitialValue();

                }
            }
        }
        #endregion

        #region GAMEOVER

        void GameOver()
        {
            _TruckTopCollision.TruckCrash();
        }
        #endregion
        #region LOAD VEHICALE
        float mVelovitySpeed;
        bool mLoad;
        /// <summary>
        /// Pulls the truck down onto _PathLayer at distance·15 per second, but never below 20. A
        /// gap of 4 gives 60 and a gap of 1 gives 20. Within 0.5 it stops loading. If the ray
        /// misses, mLoad stays set and the pull is tried again on the next step.
        /// </summary>
        void LoadVehicaleToSurface()
        {
            RaycastHit rayCastDistance;
            if (Physics.Raycast(transform.position, Vector3.down, out rayCastDistance, Mathf.Infinity, _PathLayer))
            {
                if (rayCastDistance.distance >= 0.5f)
                {
                    mVelovitySpeed = rayCastDistance.distance * 15f;
                    if (mVelovitySpeed < mMimimumVelocity)
                    {
                        mVelovitySpeed = mMimimumVelocity;
                    }
                    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(gameObject.GetComponent<Rigidbody>().velocity.x, -mVelovitySpeed, gameObject.GetComponent<Rigidbody>().velocity.z);
                }
                else
                {
                    UnLoad();
                }
            }

        }

        private float mMinValues;
        private bool mSoundDown;
        private float mSound;
        void UnLoad()
        {
            mLoad = false;
        }

        private float mMimimumVelocity = 20f;
        private int miSurfaceParticles;
        private Vector3 mPosition;
        public float _MagnetPowerUpTime;
        public void Load()
        {
            // The drop itself happens in FixedUpdate through LoadVehicaleToSurface; vertical
            // velocity is zeroed first so the pull starts from rest.
            mLoad = true;
            mPosition = (transform.position) - new Vector3(0, (_HealthTest._CarDistance - 1), 0);
            GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0, GetComponent<Rigidbody>().velocity.z);

            // Particles are delayed by 0.01 s per unit of distance. The int cast happens before
            // the division, so 12.7 gives 12 / 5 = 2 and miSurfaceParticles 3.
            Invoke("SurfaceEffect", _HealthTest._CarDistance * 0.01f);
            miSurfaceParticles = 1 + (int)_HealthTest._CarDistance / 5;
        }

        /// <summary>
        /// Called by the Invoke in Load, with the particle count worked out there.
        /// </summary>
        void SurfaceEffect()
        {
            _CarDamageHandler.UpdateParticles(true, miSurfaceParticles);
        }
        /// <summary>
        /// Widens the collectable sphere to radius 10 so pickups farther away reach it.
        /// DeLoadPowerUp sets it back to 1.05, not to a saved value.
        /// </summary>
        public void LoadMagnetPowerUP()
        {
            _Magnet.SetActive(true);
            shInstance.PlayAudio(shInstance.gpPowerUpActivation, true);
            ParticleManager._Instance.ActivateMagnet(true, _ScrCarController.Magnet, _ScrCarController._OffsetManger);
            GameSceneGUIHandler.MagnetUsed = true;
            truck.GetComponent<SphereCollider>().radius = 10f;
            _MagnetPowerUpTime = 10f;
        }

        public void DeLoadPowerUp()
        {
            _Magnet.SetActive(false);
            ParticleManager._Instance.ActivateMagnet(false, _ScrCarController.Magnet, _ScrCarController._OffsetManger);
            GameSceneGUIHandler.MagnetUsed = false;
            truck.GetComponent<SphereCollider>().radius = 1.05f;
        }

        /// <summary>
        /// Saves the current scale so UnLoadHealthPowerUp can restore it when the Invoke hides the
        /// effect 2 s later.
        /// </summary>
        public void LoadHealthPowerUp()
        {
            mStartScaling = _Health.transform.localScale;
            _Health.SetActive(true);
            Invoke("UnLoadHealthPowerUp", 2f);
        }
        private Vector3 mStartScaling;
        public void UnLoadHealthPowerUp()
        {
            _Health.transform.localScale = mStartScaling;
            _Health.SetActive(false);
        }
        #endregion


        /// <summary>
        /// Freezes the body for a scene switch. Unlike Pause, it keeps wheel torques and brakes and
        /// does not set GamePause.
        /// </summary>
        public void PauseForSwitch()
        {
            switchScene = true;
            maudio.volume = 0f;
            mVec3VelocityOnPause = mRigidbody.velocity;
            mVec3AngularVelocity = mRigidbody.angularVelocity;
            mRigidbody.isKinematic = true;
        }

        /// <summary>
        /// Restores motion only when the game is neither paused nor over. The flag is cleared in
        /// every case.
        /// </summary>
        public void ResumFromSwitch()
        {
            if (!DataHadler.GamePause && !DataHadler.GameOver)
            {
                mRigidbody.isKinematic = false;
                mRigidbody.velocity = mVec3VelocityOnPause;
                mRigidbody.angularVelocity = mVec3AngularVelocity;
                switchScene = false;
            }
            switchScene = false;
        }
        #region PAUSE/RESUME
        /// <summary>
        /// Setting GamePause stops Update and FixedUpdate from driving. Torques are saved before
        /// they are zeroed and braked, and the kinematic body keeps physics from moving the truck.
        /// </summary>
        public void Pause()
        {
            maudio.volume = 0f;
            DataHadler.GamePause = true;
            mVec3VelocityOnPause = mRigidbody.velocity;
            mVec3AngularVelocity = mRigidbody.angularVelocity;

            mfRLMotorTorqueOnPause = _RLWheelCollider.motorTorque;
            mfRRMotorTorqueOnPause = _RRWheelCollider.motorTorque;
            mfFLMotorTorqueOnPause = _FLWheelCollider.motorTorque;
            mfFRMotorTorqueOnPause = _FRWheelCollider.motorTorque;

            _RLWheelCollider.motorTorque = 0f;
            _RRWheelCollider.motorTorque = 0f;
            _FLWheelCollider.motorTorque = 0f;
            _FRWheelCollider.motorTorque = 0f;
            _RLWheelCollider.brakeTorque = mfbrake;
            _RRWheelCollider.brakeTorque = mfbrake;
            _FLWheelCollider.brakeTorque = mfbrake;
            _FRWheelCollider.brakeTorque = mfbrake;
            mRigidbody.isKinematic = true;
        }

        /// <summary>
        /// A coroutine that must be started with StartCoroutine; calling it directly does nothing.
        /// WaitForSeconds counts scaled time, so a time scale of 0 keeps it waiting.
        /// </summary>
        public IEnumerator Resume(float time = 0.4f)
        {
            if (MelvinorGamesConstraints._LogEnable)
                Debug.Log("Resume.....");
            yield return new WaitForSeconds(time);
            DataHadler.GamePause = false;
            mRigidbody.isKinematic = false;
            mRigidbody.velocity = mVec3VelocityOnPause;
            mRigidbody.angularVelocity = mVec3AngularVelocity;
            // After game over, torques stay at 0 and the brake from Pause stays on.
            if (!DataHadler.GameOver)
            {
                _RLWheelCollider.motorTorque = mfRLMotorTorqueOnPause;
                _RRWheelCollider.motorTorque = mfRRMotorTorqueOnPause;
                _FLWheelCollider.motorTorque = mfFLMotorTorqueOnPause;
                _FRWheelCollider.motorTorque = mfFRMotorTorqueOnPause;
                _RLWheelCollider.brakeTorque = 0f;
                _RRWheelCollider.brakeTorque = 0f;
                _FLWheelCollider.brakeTorque = 0f;
                _FRWheelCollider.brakeTorque = 0f;
            }
        }
        #endregion

        /// <summary>
        /// Runs after CarMovement on each normal step, clearing brakes left by the countdown or
        /// Pause.
        /// </summary>
        public void RemoveBreak()
        {
            _RLWheelCollider.brakeTorque = 0f;
            _RRWheelCollider.brakeTorque = 0f;
            _FLWheelCollider.brakeTorque = 0f;
            _FRWheelCollider.brakeTorque = 0f;
        }
        #region REVIVE CAR
        /// <summary>
        /// Keeps the current position but zeroes rotation and motion. The next unpaused grounded
        /// Update turns the yaw back to 90 and sets z to 1.25.
        /// </summary>
        public void ReviveCar()
        {
            mRigidbody.isKinematic = false;
            mRigidbody.velocity = Vector3.zero;
            mRigidbody.angularVelocity = Vector3.zero;
            mTruck.eulerAngles = Vector3.zero;
            _RLWheelCollider.motorTorque = 0;
            _RRWheelCollider.motorTorque = 0;
            _FLWheelCollider.motorTorque = 0;
            _FRWheelCollider.motorTorque = 0;
            _RLWheelCollider.brakeTorque = 0;
            _RRWheelCollider.brakeTorque = 0;
            _FLWheelCollider.brakeTorque = 0;
            _FRWheelCollider.brakeTorque = 0;
            mbIsgrounded = true;
            CameraCanBeShake = false;
            CameraFallow._CameraFallow.MaxDistance = 0;
            ParticleManager._Instance.ActivateDust(true, DustParticleRenderer, DustParticle);
            mTruck.gameObject.SetActive(true);
            mRigidbody.centerOfMass = _CenterOfMass;
        }
        #endregion

        #region RESET CAR

        /// <summary>
        /// Returns the truck to the pose taken in Awake, clears all wheel forces and sets volume to
        /// 1. It also restores the 90/60 speed values through InitialSpeed.
        /// </summary>
        public void ResetCar()
        {
            maudio.volume = 1f;
            mRigidbody.isKinematic = false;
            mRigidbody.velocity = Vector3.zero;
            mRigidbody.angularVelocity = Vector3.zero;
            mTruck.position = CarInitialPosition;
            mTruck.eulerAngles = CarInitialRotation;
            _RLWheelCollider.motorTorque = 0;
            _RRWheelCollider.motorTorque = 0;
            _FLWheelCollider.motorTorque = 0;
            _FRWheelCollider.motorTorque = 0;
            _RLWheelCollider.brakeTorque = 0;
            _RRWheelCollider.brakeTorque = 0;
            _FLWheelCollider.brakeTorque = 0;
            _FRWheelCollider.brakeTorque = 0;
            mbIsgrounded = true;
            CameraCanBeShake = false;
            CameraFallow._CameraFallow.MaxDistance = 0;
            ParticleManager._Instance.ActivateDust(true, DustParticleRenderer, DustParticle);
            InitialSpeed();
            mTruck.gameObject.SetActive(true);
            mRigidbody.centerOfMass = _CenterOfMass;
        }
        #endregion

        #region SPEED MANAGEMENT
        /// <summary>
        /// Baseline cap and torque. BoostOnLand returns to these same numbers.
        /// </summary>
        private void InitialSpeed()
        {
            _MaxForwardSpeed = 90f;
            _MaxTorque = 60f;
        }

        /// <summary>
        /// Raises torque to 100 and speed to 150 for 0.2 s, unless a start boost is active. The
        /// values are lowered again only if StartBoost is still false, so a start boost that begins
        /// inside the window keeps them.
        /// </summary>
        private IEnumerator BoostOnLand()
        {
            if (!DataHadler.StartBoost)
            {
                _MaxTorque = 100f;
                _MaxForwardSpeed = 150f;
                yield return new WaitForSeconds(0.2f);
                if (!DataHadler.StartBoost)
                {
                    _MaxTorque = 60f;
                    _MaxForwardSpeed = 90f;
                }
            }
        }

        /// <summary>
        /// The pitch is 1 plus speed over top speed, so 35 out of 70 gives 1.5. It changes only on
        /// the ground and holds its last value in the air. It uses this object's AudioSource, which
        /// need not be the CarSound source.
        /// </summary>
        public void EngineSound(float currentSpeed, float topSpeed)
        {
            if (IsGrounded)
            {
                float enginePitch = currentSpeed / topSpeed + 1;

                GetComponent<AudioSource>().pitch = enginePitch;
            }

        }
        #endregion
    }
}
