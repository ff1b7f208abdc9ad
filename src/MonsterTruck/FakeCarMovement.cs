/*
 * Animates the truck on the daily bonus screen from a leftward drag. Pressing on the collider
 * named "truck" starts a drag, and moving left turns both wheels and shifts the body to match.
 * Releasing after more than the minimum swipe distance plays a roll sound, disables further input
 * and the tap button, and then adds 15 degrees on every frame. The body offset is always the wheel
 * angle times the distance rolled per degree, so the body moves as far as the wheels would roll.
 * Input is only read while the daily bonus flag is "true" and before a launch.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class FakeCarMovement : MonoBehaviour
    {
        public Transform _carBody;
        public Transform _frontWheel;
        public Transform _rearWheel;
        public float _wheelRadius = 1.0f;
        public NormalGUIButton _tapBtn;

        float mfMinimumSwipeDistance = 70;
        bool mbEnableTouch = true;

        float mfStartPos;
        float mfDistanceTravelPerCycle = 0f;
        float mfDistanceTravelPerDegree = 0f;
        float mfAngleIncrementPerFrame = 0f;
        float mfWheelRotation = 0f;

        float mouseStartPosition;

        private SoundHandler shInstance;

        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start ()
        {
            // This requires a DailyBonus on the root object. Its GUI camera is used to raycast the
            // touch.
            _Camera = transform.root.GetComponent<DailyBonus>()._ScreenHandler._GUICamera;
            shInstance = SoundHandler.Instance;
            
            // Example: on a 2048-pixel-wide screen, the 70-pixel threshold becomes 140.
            mfMinimumSwipeDistance *= (Screen.width / 1024.0f);   //1024 is the reference width
            _wheelRadius *=(Screen.height / 768.0f);   //768 is the reference height
            
            // Example: a radius of 1 at 768 pixels high gives a circumference of about 6.283, or
            // about 0.01745 per degree.
            mfDistanceTravelPerCycle = 2 * Mathf.PI * (_wheelRadius);   //some amount of distance traveled in one wheel rotation

            mfDistanceTravelPerDegree = mfDistanceTravelPerCycle / 360.0f;

            mfStartPos = _carBody.localPosition.x;

            if(DataHadler.EnableDailyBonus=="true")
            {
                bonusStatus = true;
            }
            else
            {
                bonusStatus = false;
            }
        }

        bool bonusStatus;

        bool start;
        RaycastHit RayHit;
        Camera _Camera;
        
        /// <summary>
        /// Updates this instance.
        /// </summary>
        void Update()
        {
            if(mbEnableTouch && DataHadler.EnableDailyBonus=="true")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (Physics.Raycast(_Camera.ScreenPointToRay(Input.mousePosition), out RayHit))
                    {
                        if (RayHit.collider.name == "truck")
                        {
                            start = true;
                            
                            mouseStartPosition = Input.mousePosition.x;
                        }
                    }
                }
                
                if (Input.GetMouseButton(0))
                {
                    if (start)
                    {
                        if (Input.mousePosition.x < mouseStartPosition)
                        {
                            // The rotation is the negative pixel offset. Example: a drag of 100
                            // pixels to the left gives -100, which shifts the body left by 100
                            // times the per-degree distance. Moving back to the right of the start
                            // point leaves the last value.
                            mfWheelRotation = (Input.mousePosition.x - mouseStartPosition);
                        }
                    }
                }
                
                if (Input.GetMouseButtonUp(0))
                {
                    start = false;
                    // Only a release more than the scaled threshold to the left launches the
                    // truck. A shorter drag snaps the wheels and body back to the start.
                    if (mouseStartPosition - Input.mousePosition.x > mfMinimumSwipeDistance)
                    {
                        shInstance.PlayAudio (shInstance.dbRoll, true);
                        mbEnableTouch = false;
                        _tapBtn.SetDisable(true);
                        // From the negative drag value, adding 15 each frame brings the body back
                        // through its start point and then keeps moving it right.
                        mfAngleIncrementPerFrame = 15f;
                    }
                    else
                    {
                        mfWheelRotation = 0.0f;
                    }
                }
            }

            // This runs on every frame. The increment stays 0 until a launch, so before then only
            // the drag changes the rotation.
            mfWheelRotation += mfAngleIncrementPerFrame;

            // Only z is rewritten, with the negated rotation, and each wheel's current y is kept.
            _frontWheel.localEulerAngles = new Vector3(0.0f, _frontWheel.localEulerAngles.y, -mfWheelRotation);
            _rearWheel.localEulerAngles = new Vector3(0.0f, _rearWheel.localEulerAngles.y, -mfWheelRotation);
            _carBody.localPosition = new Vector3(mfStartPos + (mfDistanceTravelPerDegree * mfWheelRotation), _carBody.localPosition.y, _carBody.localPosition.z);
        }
    }
}
