/*
 * Tweens the camera over half a second, with a quadratic ease-in, to the landing point's x and z
 * plus one of two offsets; the game manager's isMoveUp flag picks the Z or X offset.
 */
using UnityEngine;
using DG.Tweening;

public class JumpJump_CameraController : MonoBehaviour
{
    public Vector3 Xoffset;
    public Vector3 Zoffset;
    Vector3 pos;



    void OnEnable()
    {
        
    }

   public void MoveCamera(Vector3 dis)
    {
        if (JumpJump_GameManager.isMoveUp)
        {
            pos = new Vector3(Zoffset.x + dis.x, Zoffset.y, Zoffset.z + dis.z);
        }
        else
        {
            pos = new Vector3(Xoffset.x + dis.x, Xoffset.y, Xoffset.z + dis.z);
        }


 
        LeanTween.move(this.gameObject, pos, 0.5f).setEase(LeanTweenType.easeInQuad);
    }

    
}
