/*
 * Circles the camera around a target at a fixed distance and height, always facing it. _angle is
 * in degrees and grows by orbitSpeed per second, so a speed of 90 completes one lap in four
 * seconds.
 */
using UnityEngine;

public class Camera_Orbit : MonoBehaviour
{

    public GameObject target;
    public float orbitDistance;
    public float orbitHeight;
    public float orbitSpeed;
    float _angle;

    // Update is called once per frame
    void Update()
    {

        _angle += Time.deltaTime * orbitSpeed;
        float x = Mathf.Cos(_angle * Mathf.Deg2Rad) * orbitDistance;
        float z = Mathf.Sin(_angle * Mathf.Deg2Rad) * orbitDistance;

        Vector3 targetPos = new Vector3(target.transform.position.x + x,
                                         target.transform.position.y + orbitHeight,
                                         target.transform.position.z + z);
        transform.position = targetPos;
        transform.LookAt(target.transform.position);

    }
}
