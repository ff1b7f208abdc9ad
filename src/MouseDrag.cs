/*
 * Tracks dragging on this object's collider to decide whether a swap is still allowed. A press
 * sets the start position unless the pointer is below and left of swapArea's screen point. A
 * running drag total above 10 px in length clears swapPossible. Release or pause clears the state
 * and restores swapPossible 0.1 s later. IsMouseDragged reports a total above about 31.6 px.
 */
using UnityEngine;

public class MouseDrag : MonoBehaviour
{
    public Transform swapArea;
    [SerializeField]
    public bool swapPossible = true;

    Vector3 mouseDrag = Vector3.zero;
    Vector3 startPos = Vector3.zero;

    void OnMouseDrag()
    {
        // A zero start position means no tracked press, so a press exactly at the screen origin is
        // ignored.
        if (startPos == Vector3.zero)
            return;
        // Adds the offset from the start every frame rather than the frame delta: holding 4 px
        // right for 3 frames gives (12, 0), squared 144, over 100.
        mouseDrag += Input.mousePosition - startPos;
        
        if( (mouseDrag).sqrMagnitude > 100)
        {
            swapPossible = false;
        }
    }

    void OnMouseDown()
    {
        if(!(Input.mousePosition.x < Camera.main.WorldToScreenPoint(swapArea.position).x && Input.mousePosition.y < Camera.main.WorldToScreenPoint(swapArea.position).y))
            startPos = Input.mousePosition;
    }

    void OnMouseUp()
    {
        startPos = Vector3.zero;        
        mouseDrag = Vector3.zero;
        Invoke("ResetSwap", .1f);
    }

    public void OnPause()
    {
        startPos = Vector3.zero;
        mouseDrag = Vector3.zero;
        Invoke("ResetSwap", .1f);
    }
    public bool IsMouseDragged()
    {
        if (mouseDrag.sqrMagnitude > 1000)
        {
            return true;
        }
        return false;
    }

    void ResetSwap()
    {
        swapPossible = true;
    }
}
