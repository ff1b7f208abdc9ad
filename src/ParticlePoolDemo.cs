/*
 * Demo input that spawns pooled effects through the ParticlePoolManager singleton. A left click
 * spawns a Generic effect and a right click a Fire effect, each where the mouse ray hits a
 * collider.
 */
using UnityEngine;

public class ParticlePoolDemo : MonoBehaviour
{

    private Camera mainCam;
    private Transform mainCamTrans;

    // Use this for initialization
    void Start ()
    {
        mainCam = FindObjectOfType<Camera>();
        mainCamTrans = mainCam.GetComponent<Transform>();
    }
	

	
    public void instantiateParticleType(int type)
    {
        // Type 1 or 2 spawns at the world origin, and any other value does nothing.
        switch (type)
        {
            case 1:
                ParticlePoolManager.particlePool.InstantiateParticleEffect(ParticleType.Generic, Vector3.zero);
                break;
            case 2:
                ParticlePoolManager.particlePool.InstantiateParticleEffect(ParticleType.Fire, Vector3.zero);
                break;
            default:
                break;
        }
    }




    // Update is called once per frame
    void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ParticlePoolManager.particlePool.InstantiateParticleEffect(ParticleType.Generic, ReturnMousePositionToWorld());
        }

        if (Input.GetMouseButtonDown(1))
        {
            ParticlePoolManager.particlePool.InstantiateParticleEffect(ParticleType.Fire, ReturnMousePositionToWorld());
        }

    }


    Vector3 ReturnMousePositionToWorld()
    {
        RaycastHit rayCastHit;
        // With no collider under the cursor the effect falls back to Vector3.zero, so clicks on
        // empty space spawn at the origin.
        if (Physics.Raycast(mainCam.ScreenPointToRay(Input.mousePosition), out rayCastHit))
        {
            return rayCastHit.point;
        }
        else
        {
            return Vector3.zero;
        }
    }




}
