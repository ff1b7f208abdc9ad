/*
 * Moves the object along a chain of straight, quadratic or cubic Bezier segments built from the
 * positions of the _Pivots transforms, one segment per second of game time. Awake, and Start for
 * gift boxes, copies those positions into mvPivots and picks the segment degree from how many
 * there are. SetNextCurve then loads the next segment's points into the public curve fields by
 * walking mvPivots with SetIndex, and Update evaluates the matching Bezier function each frame.
 * testCurve also pushes this object's pivots into the linked Curves every unpaused frame.
 */
using UnityEngine;

public class BezierScript : MonoBehaviour
{
    /// <summary>
    /// Holds the world positions read from _Pivots. It is rebuilt in Awake, in Start for gift boxes
    /// and by GetPivotPoints, and SetPivotPoints replaces it.
    /// </summary>
    public Vector3[] mvPivots; // start,control1,control2,end
    public int _StartIndex; //Start Index
    public Transform[] _Pivots = new Transform[1]; //Pivots
    public Vector3 _StartPosition; // start
    public Vector3 _EndPosition; // end
    public Vector3 _StartTangent; // control1
    public Vector3 _EndTangent; // control2
    /// <summary>
    /// Parameter t of the current segment, advanced by Time.deltaTime, so every segment lasts one
    /// second before it is reset to 0.
    /// </summary>
    public float mfBezierTime;
    public bool _RotateToCurve = true;
    public bool _Pause;
    public bool _Continous;

    public bool isGiftBox = false;

    /// <summary>
    /// Degree selector for Update: 4 gives the cubic, 3 the quadratic and 2 the linear curve; any
    /// other value leaves the object unmoved by Update.
    /// </summary>
    private int miReminPivots;//Reminiing Pivots
    private int miTotalPivots;//total Pivots
    private int miIndex;//index

    //private vars
    private Vector3 tTranslateVector = new Vector3(0, 0, 0);
    private Vector3 tPreviousPos = new Vector3(0, 0, 0);
    private Vector3 tNewPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Scratch vectors reused by Bezier3, so evaluation writes into fields instead of building new
    /// vectors.
    /// </summary>
    private Vector3 tBezierVec1 = new Vector3(0, 0, 0);
    private Vector3 tBezierVec2 = new Vector3(0, 0, 0);
    private Vector3 tBezierReturnVec = new Vector3(0, 0, 0);

    //For testing setCurve
    public BezierScript[] Curves = new BezierScript[4];

    void Awake()
    {
        mfBezierTime = 0;
        miReminPivots = 0;
        miIndex = _StartIndex;//start point
        miTotalPivots = _Pivots.Length;//total curve as per pivot point

        tPreviousPos = Vector3.zero;

        mvPivots = new Vector3[_Pivots.Length];//creating the pivot points for curve

        for (int tCount = 0; tCount < mvPivots.Length; tCount++)
        {
            mvPivots[tCount] = _Pivots[tCount].position;
        }
        // With more than four pivots the cubic form is still used and later segments consume the
        // extra pivots; with fewer than two, miReminPivots stays 0.
        if (miTotalPivots >= 4)
        {
            miReminPivots = 4;
        }
        else if (miTotalPivots >= 3)
        {
            miReminPivots = 3;
        }
        else if (miTotalPivots >= 2)
        {
            miReminPivots = 2;
        }
    }

    void Start()
    {
        // Gift boxes repeat the Awake setup here, so their pivot positions are read again after
        // every object's Awake has run.
        if (isGiftBox)
        {
            mfBezierTime = 0;
            miReminPivots = 0;
            miIndex = _StartIndex;//start point
            miTotalPivots = _Pivots.Length;//total curve as per pivot point

            tPreviousPos = Vector3.zero;

            mvPivots = new Vector3[_Pivots.Length];//creating the pivot points for curve

            for (int tCount = 0; tCount < mvPivots.Length; tCount++)
            {
                mvPivots[tCount] = _Pivots[tCount].position;
            }
            if (miTotalPivots >= 4)
            {
                miReminPivots = 4;
            }
            else if (miTotalPivots >= 3)
            {
                miReminPivots = 3;
            }
            else if (miTotalPivots >= 2)
            {
                miReminPivots = 2;
            }
        }

        // Loads the first segment and snaps the object to its start; testCurve runs once now so
        // the linked curves are filled before the first Update.
        SetNextCurve();
        if (!_Pause)
        {
            testCurve();
        }
    }

    void Update()
    {
        if (_Pause)
        {
            return;
        }

        testCurve();
        mfBezierTime += Time.deltaTime;
        // After one second the segment restarts at t = 0. A gift box pauses here, only _Continous
        // objects move on to the next segment, and the others replay the same one.
        if (mfBezierTime >= 1)
        {
            mfBezierTime = 0;
            if (isGiftBox)
            {
                _Pause = true;
            }
            if (_Continous)
            {
                SetNextCurve();
            }
        }
        if (!_Pause)
        {
            if (miReminPivots == 2)
            {
                transform.position = Bezier1(_StartPosition, _EndPosition, mfBezierTime);
            }
            else if (miReminPivots == 3)
            {
                transform.position = Bezier2(_StartPosition, _StartTangent, _EndPosition, mfBezierTime);
            }
            else if (miReminPivots == 4)
            {
                // The cubic case moves by the difference from the current position instead of
                // assigning it, so this frame's translation is known for the heading below.
                tPreviousPos = transform.position;
                tNewPos = Bezier3(_StartPosition, _StartTangent, _EndTangent, _EndPosition, mfBezierTime);
                tTranslateVector.Set(tNewPos.x - tPreviousPos.x, tNewPos.y - tPreviousPos.y, tNewPos.z - tPreviousPos.z);
                transform.Translate(tTranslateVector, Space.World);

                // Atan2(x, y) measures the heading from +y toward +x: a step of (1, 0) gives 90
                // degrees and a step of (0, 1) gives 0.
                var angle = Mathf.Atan2(tTranslateVector.x, tTranslateVector.y) * Mathf.Rad2Deg;
                if (_RotateToCurve)
                {
                    if (isGiftBox)
                    {
                        // Gift boxes turn toward that heading by at most 50 degrees per second;
                        // others face it at once.
                        transform.eulerAngles = new Vector3(0, 0, Mathf.MoveTowardsAngle(transform.eulerAngles.z, angle, 50 * Time.deltaTime));
                    }
                    else
                    {
                        transform.eulerAngles = new Vector3(0, 0, angle);
                    }
                }
            }
        }
    }

    // Function to calculate bezier curve
    Vector3 Bezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t)
    {
        // Evaluates the cubic Bezier in nested form s + t(3(st - s) + t(3(s + et) - 6st + t(e - s
        // + 3(st - et)))), one component at a time. At t = 0 the result is s; at t = 1 the three
        // coefficients sum to e - s, giving e.
        tBezierVec1.Set(s.x * -1, s.y * -1, s.z * -1);//tBezierVec1 = s * -1;
        tBezierVec2.Set((st.x - et.x) * 3, (st.y - et.y) * 3, (st.z - et.z) * 3);//tBezierVec2 = (st - et) * 3;
        tBezierVec1.Set(tBezierVec1.x + tBezierVec2.x + e.x, tBezierVec1.y + tBezierVec2.y + e.y, tBezierVec1.z + tBezierVec2.z + e.z);//tBezierVec1 = tBezierVec1 + tBezierVec2 + e;
        tBezierVec1.Set(tBezierVec1.x * t, tBezierVec1.y * t, tBezierVec1.z * t);//tBezierVec1 = tBezierVec1 * t;

        tBezierReturnVec.Set(tBezierVec1.x, tBezierVec1.y, tBezierVec1.z);//set return out side
        tBezierVec1.Set((s.x + et.x) * 3, (s.y + et.y) * 3, (s.z + et.z) * 3);
        tBezierVec2.Set(st.x * 6, st.y * 6, st.z * 6);
        tBezierVec1.Set(tBezierVec1.x - tBezierVec2.x, tBezierVec1.y - tBezierVec2.y, tBezierVec1.z - tBezierVec2.z);//tBezierVec1 = tBezierVec1 - tBezierVec2;
        tBezierReturnVec.Set((tBezierReturnVec.x + tBezierVec1.x) * t, (tBezierReturnVec.y + tBezierVec1.y) * t, (tBezierReturnVec.z + tBezierVec1.z) * t);//re = (re + tBezierVec1) * t;

        tBezierVec1.Set((st.x - s.x) * 3, (st.y - s.y) * 3, (st.z - s.z) * 3);
        tBezierReturnVec.Set((tBezierReturnVec.x + tBezierVec1.x) * t, (tBezierReturnVec.y + tBezierVec1.y) * t, (tBezierReturnVec.z + tBezierVec1.z) * t);//re = (re + tBezierVec1) * t;
        tBezierReturnVec.Set(tBezierReturnVec.x + s.x, tBezierReturnVec.y + s.y, tBezierReturnVec.z + s.z);//re + s;
        // Vector3 is a struct, so the caller receives a copy that later calls cannot change.
        return tBezierReturnVec;
    }

    Vector3 Bezier2(Vector3 Start, Vector3 Control, Vector3 End, float t)
    {
        // At t = 0.5 this weights Start, Control and End by 0.25, 0.5 and 0.25.
        return (1 - t) * (1 - t) * Start + 2 * t * (1 - t) * Control + t * t * End;
    }

    Vector3 Bezier1(Vector3 Start, Vector3 End, float t)
    {
        // Linear interpolation: t = 0.25 lands a quarter of the way from Start to End.
        return Start + (End - Start) * t;
    }

    //Function to set curve
    void SetNextCurve()
    {
        // Consecutive segments share an endpoint because miIndex stays on the last point read.
        // With seven pivots and _StartIndex 0, the cubic segments are 0-1-2-3, then 3-4-5-6, then
        // 6-0-1-2.
        if (miTotalPivots >= 4)
        {
            _StartPosition = mvPivots[miIndex];
            _StartTangent = mvPivots[SetIndex()];
            _EndTangent = mvPivots[SetIndex()];
            _EndPosition = mvPivots[SetIndex()];

            this.transform.position = new Vector3(_StartPosition.x, _StartPosition.y, _StartPosition.z);

        }
        else if (miTotalPivots >= 3)
        {
            _StartPosition = mvPivots[miIndex];
            _StartTangent = mvPivots[SetIndex()];
            _EndPosition = mvPivots[SetIndex()];

            this.transform.position = new Vector3(_StartPosition.x, _StartPosition.y, _StartPosition.z);
        }
        else if (miTotalPivots >= 2)
        {
            _StartPosition = mvPivots[miIndex];
            _EndPosition = mvPivots[SetIndex()];

            this.transform.position = new Vector3(_StartPosition.x, _StartPosition.y, _StartPosition.z);
        }
    }



    int SetIndex()
    {
        // Each call moves one pivot along the chain and wraps at the end of mvPivots.
        miIndex++;
        miIndex = miIndex % mvPivots.Length;
        return miIndex;
    }

    //Copies this curve's pivot points to the linked curves
    void testCurve()
    {
        // Fills each non-null linked curve with four consecutive pivots, starting from pivot 0 and
        // wrapping with the modulo. index is not advanced after the end point, so each curve
        // starts where the previous one ended; with seven pivots the curves get 0-1-2-3, 3-4-5-6
        // and 6-0-1-2.
        int index = 0;
        for (int i = 0; i < Curves.Length; i++)
        {
            if (Curves[i] == null)
            {
                continue;
            }
            index = index % mvPivots.Length;
            Curves[i]._StartPosition = mvPivots[index];
            index++;

            index = index % mvPivots.Length;
            Curves[i]._StartTangent = mvPivots[index];
            index++;

            index = index % mvPivots.Length;
            Curves[i]._EndTangent = mvPivots[index];
            index++;

            index = index % mvPivots.Length;
            Curves[i]._EndPosition = mvPivots[index];
        }
    }

    //Getting Pivot points
    public Vector3[] GetPivotPoints()
    {
        // Rebuilds mvPivots from the current transform positions and returns that same array, so
        // edits the caller makes change this object's pivots.
        mvPivots = new Vector3[_Pivots.Length];
        for (int i = 0; i < mvPivots.Length; i++)
        {
            mvPivots[i] = _Pivots[i].position;
        }
        return mvPivots;
    }

    //Setting Pivot points
    public void SetPivotPoints(Vector3[] pPivots)
    {
        // Keeps the caller's array itself, not a copy, so later edits to it show up here.
        mvPivots = pPivots;
        for (int i = 0; i < mvPivots.Length; i++)
        {
            mvPivots[i] = pPivots[i];
        }
    }
}
