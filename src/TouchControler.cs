/*
 * Each frame, sends every active touch's Began phase to an ITouchableObject's OnTouchDown. A
 * GUITexture on this object is hit-tested first; otherwise a ray from the GUI camera picks the
 * target. The Ended, Moved and Stationary phases trigger no calls.
 */
using UnityEngine;
using MonsterTruck;

public class TouchControler : MonoBehaviour {

    Ray mRay;
    RaycastHit mRayHitInfo;
    Camera mGUICamera;
    ITouchableObject mSelectedButton;

    public static int _CurTouchCount;

	// Use this for initialization
	void Start () {
        // A ScreenHandler must sit on the same object.
        mGUICamera = GetComponent<ScreenHandler>()._GUICamera;
	}
	
	// Update is called once per frame
	void Update () {
        // Only touches are read; mouse input is not handled here.
        if (Input.touches.Length > 0)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                // The static index of the touch being processed, so handlers can read it during
                // OnTouchDown. After the loop it holds the last index.
                _CurTouchCount = i;
                if (GetComponent<GUITexture>() != null)
                {
                    if (GetComponent<GUITexture>().HitTest(Input.GetTouch(i).position))
                    {
                        mSelectedButton = (GetComponent<GUITexture>().transform.GetComponent(typeof(ITouchableObject))) as ITouchableObject;
                        if (mSelectedButton != null)
                        {
                            switch (Input.GetTouch(i).phase)
                            {
                                case TouchPhase.Began:

                                    mSelectedButton.OnTouchDown();
                                    break;
                                case TouchPhase.Ended:

                                    break;
                                case TouchPhase.Moved:

                                    break;
                                case TouchPhase.Stationary:

                                    break;
                            }
                        }
                        // The continue skips the raycast, so a touch on the GUITexture never also
                        // reaches a 3D object.
                        continue;
                    }
                }
                mRay = mGUICamera.ScreenPointToRay(Input.GetTouch(i).position);
                
                // With no mask or distance given, the ray uses the default raycast layers and
                // unlimited range, and returns only the nearest hit.
                if (Physics.Raycast(mRay, out mRayHitInfo))
                {
                    // Only the hit transform itself is searched for the interface, not its
                    // parents.
                    mSelectedButton = (mRayHitInfo.transform.GetComponent(typeof(ITouchableObject))) as ITouchableObject;
                    if (mSelectedButton != null)
                    {
                        switch (Input.GetTouch(i).phase)
                        {
                            case TouchPhase.Began:
                               
                                    mSelectedButton.OnTouchDown();
                                
                                break;
                            case TouchPhase.Ended:
                               
                                break;
                            case TouchPhase.Moved:
                               
                                break;
                            case TouchPhase.Stationary:
                               
                                break;
                        }
                    }
                }

                switch (Input.GetTouch(i).phase)
                {
                    case TouchPhase.Began:

                        break;
                    case TouchPhase.Ended:

                        break;
                    case TouchPhase.Moved:

                        break;
                    case TouchPhase.Stationary:

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Empty virtual hooks that subclasses can override.
    /// </summary>
    public virtual void OnTouchDown()
    {
        
    }

    public virtual void OnTouchUp()
    {
        
    }

    public virtual void OnTouchEnter()
    {
        
    }

    public virtual void OnTouchExit()
    {
        
        
    }
}
