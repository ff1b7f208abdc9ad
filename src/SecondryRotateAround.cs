/*
 * Orbits this object around its parent's position about the z axis at _Speed degrees per second;
 * _Angle becomes the axis z value, so its sign sets the direction.
 */
using UnityEngine;

public class SecondryRotateAround : MonoBehaviour {

    public Transform _RotateAroundPos;
    public float _Angle;
    public float _Speed;

    private Vector3 mvAngle;
	
	void Start () {
        _RotateAroundPos = transform.parent;
        mvAngle = Vector3.zero;
        mvAngle.z = _Angle;
	}

    void Update() {
        transform.RotateAround(_RotateAroundPos.position, mvAngle, _Speed * Time.deltaTime);
    }

    /// <summary>
    /// Changes the axis only if called before Start, which builds mvAngle from _Angle.
    /// </summary>
    public void SetParameters(float tAngle, float tSpeed) {
        _Angle = tAngle;
        _Speed = tSpeed;
    }
}
