/*
 * Moves the object back and forth along its local y axis. The swing length is its Start distance
 * to its parent. For example, 2 units away, it travels 2 units in _Dir, reverses, and returns 2
 * units.
 */
using UnityEngine;

public class positionSamePlace : MonoBehaviour {

    public Transform _Target;
    public float _Dir;
    public float _Speed;
    private Vector3 mvPos;
    private float mfTime;
    private float mfCount;
    private float mfConstantSpeed;
    private float miConstantDir;
	void Start () {
        // Needs a parent transform, since Start reads transform.parent.
        mvPos = transform.parent.position;
        mfTime = Vector3.Distance(transform.position, transform.parent.position);
        miConstantDir = Mathf.Abs(_Dir);
	}
	
	// Update is called once per frame
	void Update ()
    {

        float lDir = _Dir * (_Speed * Time.deltaTime);
        mfCount += Mathf.Abs(lDir);
        transform.Translate(0,lDir , 0);
        if(mfCount >= mfTime)
        {
            mfCount = 0.0f;
            nextMove();
        }

	}
    private void nextMove()
    {
        _Dir = -_Dir;
        
        
    }

    public void SetParameters(float tDir, float tSpeed)
    {
        _Dir = tDir;
        _Speed = tSpeed;
    }
}
