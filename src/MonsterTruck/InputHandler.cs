/*
 * Turns pointer, touch and arrow-key input into one steering value between -1 and 1, which other
 * code reads through the static GetInput property. Each frame Update follows one input path. With
 * two or more touches it calls carinstance.Load once while the car is off the ground. A held
 * pointer whose ray hits a "TP" collider steers by screen half, with the halves swapped when
 * inverted. Arrow keys move the value only on the frame they go down, and with no input it eases
 * back to 0. Most state is static, so every instance shares it, and Start or Inverted() must run
 * to load the inversion flag from DataHadler.
 */
using UnityEngine;

namespace MonsterTruck
{

    public class InputHandler : MonoBehaviour
    {
        public Camera _Camera;
        public static InputHandler instance;

        private GameObject mObCurSelectedObj;
        private RaycastHit RayHit;
        private static int miDir;

        public CarDamageHandler _CarDamageHandler;

        private float mfTouchSenstivity = 1.5f;
        /// <summary>
        /// These lerp factors are reset to 0 only in the no-input branch, so switching sides while
        /// still holding keeps the other factor at its earlier size.
        /// </summary>
        private float mfNegativeLerp, mfPositiveLerp;
        private static bool mbTouchEnable;
        public LayerMask _layer = -1;
        private static bool mbInverted;
        public CarController carinstance;

        public bool _DoublePressAngle;

        private bool mLeftEnable;
        private bool mRightEnable;
        /// <summary>
        /// Latches so Load fires once per multi-touch press; the single-pointer and no-input
        /// branches clear it.
        /// </summary>
        private bool mEvent;
        private static float mfTouchValue = 0;

        void Start()
        {
            instance = this;
            // Overrides any inspector setting with -1, which makes the raycast test every layer.
            _layer.value = -1;
            if (DataHadler.Inverted == 1)
            {
                mbInverted = true;
            }
            else
            {
                mbInverted = false;
            }
        }

        private void Update()
        {
            if ((Input.GetMouseButtonDown(0)))
            {

                mbTouchEnable = true;
            }

            // The side flags are only set here, never cleared, so a side touched in an earlier
            // multi-touch frame still counts until a single-pointer frame resets it.
            if (Input.touchCount >= 2)
            {

                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).position.x < Screen.width / 2)
                    {
                        mLeftEnable = true;
                    }
                    else if (Input.GetTouch(i).position.x >= Screen.width / 2)
                    {
                        mRightEnable = true;
                    }
                }

                // Example: one finger at x=100 and one at x=900 on a 1000-pixel screen, car
                // airborne, mEvent false, so Load runs and mEvent blocks repeats until the fingers
                // lift.
                if (mLeftEnable && mRightEnable && !mEvent && !carinstance.mbIsgrounded)
                {
                    mEvent = true;
                    carinstance.Load();
                    _DoublePressAngle = true;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                mLeftEnable = false;
                mRightEnable = false;
                mEvent = false;
                // The ray reaches at most 50 units, so steering needs a "TP" collider within that
                // distance.
                if (Physics.Raycast(_Camera.ScreenPointToRay(Input.mousePosition), out RayHit, 50, _layer.value))
                {
                    mObCurSelectedObj = RayHit.collider.gameObject;
                    if (mObCurSelectedObj.CompareTag("TP"))
                    {
                        mbTouchEnable = true;
                        if (!mbInverted)
                        {
                            if (Input.mousePosition.x < Screen.width / 2)
                            {
                                // Lerp clamps its factor at 1, so once mfNegativeLerp passes 1 (about 0.67 s
                                // at 1.5 per second) the value snaps to -1. At 60 fps the first
                                // frame gives mfNegativeLerp = 0.025, moving the value 2.5% of the way.
                                mfNegativeLerp = Mathf.MoveTowards(mfNegativeLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                                mfTouchValue = Mathf.Lerp(mfTouchValue, -1, mfNegativeLerp);
                            }
                            else
                            {
                                mfPositiveLerp = Mathf.MoveTowards(mfPositiveLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                                mfTouchValue = Mathf.Lerp(mfTouchValue, 1, mfPositiveLerp);

                            }
                        }
                        else
                        {
                            // When inverted, the right half steers toward -1 and the left half
                            // toward 1.
                            if (Input.mousePosition.x > Screen.width / 2)
                            {
                                mfNegativeLerp = Mathf.MoveTowards(mfNegativeLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                                mfTouchValue = Mathf.Lerp(mfTouchValue, -1, mfNegativeLerp);
                            }
                            else
                            {
                                mfPositiveLerp = Mathf.MoveTowards(mfPositiveLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                                mfTouchValue = Mathf.Lerp(mfTouchValue, 1, mfPositiveLerp);

                            }
                        }
                    }
                    else if (mObCurSelectedObj.CompareTag("BtnBoost") && !DataHadler.GameOver)
                    {
                        // Pressing a boost collider while the game is running clears the touch
                        // flag and leaves the steering value where it is.
                        mbTouchEnable = false;
                    }
                }
            }
            else if ((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow)))
            {
                // GetKeyDown is true only on the first frame, so holding an arrow moves the value
                // once. At 60 fps that is 2.5% of the way. Later frames still take this branch and
                // do nothing, so the value holds instead of decaying.
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    mfNegativeLerp = Mathf.MoveTowards(mfNegativeLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                    mfTouchValue = Mathf.Lerp(mfTouchValue, -1, mfNegativeLerp);
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    mfPositiveLerp = Mathf.MoveTowards(mfPositiveLerp, 1.3f, mfTouchSenstivity * Time.deltaTime);
                    mfTouchValue = Mathf.Lerp(mfTouchValue, 1, mfPositiveLerp);

                }
            }
            else
            {
                mfNegativeLerp = 0;
                mfPositiveLerp = 0;
                // With no input the value eases toward 0 at 2 per second, so from
                // -1 it takes 0.5 s.
                mfTouchValue = Mathf.MoveTowards(mfTouchValue, 0f, 2 * Time.deltaTime);
                mEvent = false;
            }
        }

        public static float GetInput
        {
            get { return mfTouchValue; }
        }

        /// <summary>
        /// Re-reads DataHadler.Inverted so a changed setting applies without restarting the scene.
        /// </summary>
        public static void Inverted()
        {
            if (DataHadler.Inverted == 1)
            {
                mbInverted = true;
            }
            else
            {
                mbInverted = false;
            }
        }

        /// <summary>
        /// This class only stores and returns the value and never writes it itself.
        /// </summary>
        public static int Direction
        {
            get { return miDir; }
            set { miDir = value; }
        }

        public static bool TouchEnable
        {
            get { return mbTouchEnable; }
            set { mbTouchEnable = value; }
        }
    }

}
