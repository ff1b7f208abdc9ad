/*
 * Orbits this object around a pivot about the negative z axis at _RotateAroundSpeed degrees per
 * second. The pivot's position is copied once in Start, so moving the pivot later does not move
 * the orbit centre.
 */
using UnityEngine;

public class TestRotateAround : MonoBehaviour
{

    Vector3 mvAngleRotateAround;
    Vector3 mvTargetPos;

    public Transform _RotateAroundPos;


    public float _RotateAroundSpeed;

    void Start()
    {
        mvAngleRotateAround = new Vector3(0, 0, -1);

        mvTargetPos = _RotateAroundPos.position;
    }

    void Update()
    {
        transform.RotateAround(mvTargetPos, mvAngleRotateAround, _RotateAroundSpeed * Time.deltaTime);

    }
}
