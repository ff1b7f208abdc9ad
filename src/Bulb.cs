/*
 * Each collision with an object tagged "ball" swaps the renderer material to the next entry of
 * _bulbMat, starting at index 1 and wrapping to 0. Only the first such hit reports Hit_bulb.
 */
using UnityEngine;

public class Bulb : MonoBehaviour {
    public Material[] _bulbMat = new Material[5];
    private int miIndex = 1;

    private bool ScoreOnce;

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "ball")
        {
            GetComponent<Renderer>().material = _bulbMat[miIndex];
            miIndex++;
            if (miIndex == _bulbMat.Length)
            {
                miIndex = 0;
            }
            if (!ScoreOnce)
            {
                GameplayHandler.Instance.CollectedObjectType(eCollectableType.Hit_bulb);
                ScoreOnce = true;
            }
            
        }

    }
}
