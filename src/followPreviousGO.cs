/*
 * Moves the object around a closed loop of _pivots positions, copied at Start in the given or
 * reversed order, at _Speed units per second whatever each leg's length. When _RotateToCurve is
 * set, it also turns its z angle toward the direction of travel.
 */
using UnityEngine;

public class followPreviousGO : MonoBehaviour {

    public Transform[] _pivots;
    public float _Speed;
    private float mflinerTime;
    private float mfConstantTime;
    private float mfAngleAdd = 90.0f;
    private Vector3[] mvPivots;
    private Vector3 _StartPosition;
    private Vector3 _EndPosition;
    private int miIndex;
    private bool mbStartMove;
    private bool mbStop;
    private Vector3 tTranslateVector = new Vector3(0, 0, 0);
    private Vector3 tPreviousPos = new Vector3(0, 0, 0);
    private Vector3 tNewPos = new Vector3(0, 0, 0);
    private Vector3 mvAngle = Vector3.zero;
    public int startPivot;
    public bool isSnakeLevel;

    public bool _Reverse;
    public bool _RotateToCurve;
	void Start () {
        mfAngleAdd = 90.0f;
        if(isSnakeLevel)
        {
            mfAngleAdd = 0.0f;
        }
        mbStop = false;
        mflinerTime = 0.0f;
        miIndex = startPivot;
        mfConstantTime = 0.0f;
        mbStartMove = true;
        mvPivots = new Vector3[_pivots.Length];
        if (!_Reverse)
        {
            for (int lInt = 0; lInt < mvPivots.Length; lInt++)
            {
                mvPivots[lInt] = _pivots[lInt].position;
            }
        }
        else
        {
            int lReverse = mvPivots.Length-1;
            for(int lInt = 0;lInt<mvPivots.Length;lInt++)
            {
                mvPivots[lInt] = _pivots[lReverse].position;
                lReverse--;
            }
        }
        // SetNextMove aims from pivot startPivot to the next one, but the start is then replaced
        // by the object's own position, so the first leg runs from where the object stands.
        SetNextMove();
        _StartPosition = transform.position;
        // Dividing by the leg length makes mflinerTime advance by _Speed/length per second. For
        // example, a 4-unit leg at speed 2 grows by 0.5 per second and takes 2 s.
        mfConstantTime = 1.0f / Vector3.Distance(_StartPosition, _EndPosition);
        mvAngle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        if (mbStop)
        {
            return;
        }
        if (mbStartMove)
        {
            mflinerTime += _Speed * (mfConstantTime * Time.deltaTime);
            // Any overshoot past 1 is dropped, and the object snaps to the start of the next leg
            // at t = 0.
            if (mflinerTime >= 1.0f)
            {
                mflinerTime = 0.0f;
                SetNextMove();
            }
            if (_RotateToCurve)
            {
                tPreviousPos = transform.position;
            }
            transform.position = liner(_StartPosition, _EndPosition, mflinerTime);
            if (_RotateToCurve)
            {
                tNewPos = transform.position;
                tTranslateVector.Set(tNewPos.x - tPreviousPos.x, tNewPos.y - tPreviousPos.y, tNewPos.z - tPreviousPos.z);
                // Atan2(x,y) gives the heading from +y in degrees. It is negated with mfAngleAdd
                // (90, or 0 on snake levels) and approached at up to 500 degrees per second. For
                // example, moving along +x targets -(90+90) = -180.
                mvAngle.z = Mathf.MoveTowardsAngle(mvAngle.z, -(mfAngleAdd + Mathf.Atan2(tTranslateVector.x, tTranslateVector.y) * (180f / Mathf.PI)), (500f * Time.deltaTime));
                transform.eulerAngles = mvAngle;
            }
        }

	}

    Vector3 liner(Vector3 Start,Vector3 End,float t)
    {
        return Start + (End - Start) * t;
    }
    private void SetNextMove()
    {
        _StartPosition = mvPivots[miIndex];
        _EndPosition = mvPivots[SetIndex()];
        mfConstantTime = 1.0f / Vector3.Distance(_StartPosition, _EndPosition);
    }
    private int SetIndex()
    {
        miIndex++;
        // Wraps around the loop: with 4 pivots, index 3 steps to 0.
        miIndex = miIndex % mvPivots.Length;
        return miIndex;
    }
    public void SetStop(bool state)
    {
        // While true, Update returns at once and the object holds its place.
        mbStop =state;
    }
}
