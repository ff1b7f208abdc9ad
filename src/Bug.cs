/*
 * Moves the object along a chain of cubic Bezier segments built from consecutive pivot points, one
 * segment per second, optionally turning it to face its direction of travel. Update does nothing
 * until SetPivotPoints or SetRunUpdate enables it.
 */
using UnityEngine;

public class Bug : MonoBehaviour 
{
    public Vector3[] mvPivots;
	public bool _StartFly;
	public bool _Continous;	
    public bool _flyAni;
    
	private Vector3 _StartPosition;
	private Vector3 _EndPosition;
	private Vector3	_StartTangent;
	private Vector3	_EndTangent;
     
	private float mfBezierTime = 0;
    private Vector3 mvPreviousPos;
    private int miReminPivots;

    private int miIndex;
    float mfCount;
    bool mbToggle;
    bool mbIsFollowRotate;
    bool mbRunUpdate;
    
	void Start ()
	{
	    
	   mbToggle = false;
       miIndex = 0;
       mvPreviousPos = Vector3.zero;
       
        if(_StartFly)
		{
		 // At least four pivots are needed to form the first segment.
		 if(mvPivots != null){    if(mvPivots.Length >= 4){SetNextCurve();   }}
		} 
        
		           
	}

	void Update () 
	{
        if(mbRunUpdate)
        {
		if(_flyAni)
        {
            mfCount += Time.deltaTime;
     
            if(mfCount >= 0.03f)
            {
                         mbToggle  = !mbToggle;
                         mfCount = 0;
             } 
        }
        	
		if(_StartFly)
		{
		    mfBezierTime += Time.deltaTime;
		    
			// Without _Continous the time resets and the same segment replays from its start.
			if(mfBezierTime >= 1)
			{
				mfBezierTime = 0;
				if(_Continous)
					SetNextCurve();
			}
			
			mvPreviousPos = transform.position;
			
		    transform.position = Bezier3(_StartPosition , _StartTangent , _EndTangent , _EndPosition , mfBezierTime);
		    
            if(mbIsFollowRotate)
            {
		         Vector3 nStep =  transform.position - mvPreviousPos  ;
                 // Atan2(x, y) measures the heading from the +y axis in degrees, applied about z
                 // with the object turned 180 about y.
                 float nHeading = Mathf.Atan2( nStep.x  ,  nStep.y) * 180 / Mathf.PI ;
                 transform.eulerAngles = new Vector3(0,180,nHeading);  
            }   
		}
        }
        
		}

    Vector3 Bezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t)
    {
         // Cubic Bezier in nested form: t=0 returns s and t=1 returns e.
         return (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
    }
    
    void SetNextCurve()
    {
			// The start reuses the current index, so each segment begins where the last ended:
			// with 4 pivots, 0-1-2-3, then 3-0-1-2.
			_StartPosition =  mvPivots[miIndex];
			_StartTangent =   mvPivots[SetIndex()];
			_EndTangent =     mvPivots[SetIndex()];
			_EndPosition =    mvPivots[SetIndex()];		
			
    }
    
    int SetIndex()
    {
        // Wraps to 0 after the last pivot.
        miIndex++;miIndex = miIndex%(mvPivots.Length); 
        return miIndex;
    }
    public void SetPivotPoints(Vector3[] pPivots)
    {
        // Turns on flying, looping and the per-frame update; facing the heading stays off.
        _StartFly = true;
        _Continous = true;
        _flyAni = true;
        mbRunUpdate = true;
        mbIsFollowRotate = false;
        
        
        mvPivots = pPivots;
                
       	for(int i =0 ; i< mvPivots.Length;++i)
       	{
       	    mvPivots[i] = pPivots[i];
       	}
    }
    public void SetRunUpdate(bool state)
    {
        mbRunUpdate = state;
    }
}
