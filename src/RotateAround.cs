/*
 * Orbits the object around a point about the z axis once SetParameters is called, using either
 * Unity's Transform.RotateAround or RotateAroundPivot, which turns the object against its orbit.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
	public float _RotateAroundSpeed ;
	private bool  _isRotateAround;
	public bool _RoataeAroundRotate;
	private Vector3 mvRotateAround = Vector3.zero;
	public float  _AngleRotateAround;
	private Vector3    mvAngleRotateAround;
	
	// object rotation parameters

	Vector3 tVector1 = new Vector3(0.0f,0.0f,0.0f);
	Vector3 tVector2 = new Vector3(0.0f,0.0f,0.0f);
	Vector3 tVector3 = new Vector3(0.0f,0.0f,0.0f);
	
	
	// Use this for initialization
	void Start() {
		
	}
	
	
	
	// Update is called once per frame
	void Update()
	{
		if(_isRotateAround){
			// Only z of the axis is set, so the orbit is about the z direction; a negative
			// _AngleRotateAround reverses it.
			mvAngleRotateAround.z = _AngleRotateAround;
			if(_RoataeAroundRotate){
				// Angle is speed times frame time, so the speed is in degrees per second.
				RotateAroundPivot(mvRotateAround, mvAngleRotateAround , (_RotateAroundSpeed * Time.deltaTime));
			}else{
				transform.RotateAround(mvRotateAround, mvAngleRotateAround , (_RotateAroundSpeed * Time.deltaTime));
			}
		}
		
	}
	
	void RotateAroundPivot(Vector3 point , Vector3 axis , float angle )
	{
		
		
		tVector1 = this.transform.position;
		
		Quaternion aQuat = Quaternion.AngleAxis(angle, axis);
		// The offset from the pivot is rotated and added back: pivot (0,0,0), position (1,0,0) and
		// 90 degrees about +z give (0,1,0).
		tVector2.Set(tVector1.x - point.x, tVector1.y - point.y, tVector1.z - point.z);
		tVector2 = aQuat * tVector2;
		tVector1.Set(point.x + tVector2.x, point.y + tVector2.y, point.z + tVector2.z);
		
		this.transform.position = tVector1;
		
		// Spin is -angle*axis.z about world z: with axis z 1 and 2 degrees, the object orbits 2
		// degrees and turns -2.
		tVector3.z = ( -1.0f  * angle * axis.z);
		
		this.transform.Rotate(tVector3, Space.World);
	}
	
	public  void SetParameters(Vector3 pvRadianRotate ,  float pfRadianAngle , float pfRadianSpeed , bool tRoataeAroundRotate )
	{
		// Enables the orbit in Update.
		_isRotateAround 		=  true;
		mvRotateAround 		=  pvRadianRotate;
		_AngleRotateAround 	= 	pfRadianAngle;
		_RotateAroundSpeed 	=	pfRadianSpeed;
		_RoataeAroundRotate 	= 	tRoataeAroundRotate;
	}
}
