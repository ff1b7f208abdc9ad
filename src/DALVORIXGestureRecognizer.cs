using System;
using UnityEngine;

/// <summary>
/// Turns the player's drags into swipes: a press released farther sideways than up or down, by at
/// least minSwipeDistance pixels, raises Swipe with the side the finger moved to.
/// </summary>
public class DALVORIXGestureRecognizer : MonoBehaviour
{
    public enum SwipeDirection
    {
        Left,
        Right
    }

    public static event Action<SwipeDirection> Swipe;

    public float minSwipeDistance = 100f;

    private Vector3 pressPosition;
    private bool pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
            pressed = true;
        }

        if (pressed && Input.GetMouseButtonUp(0))
        {
            pressed = false;
            Vector3 drag = Input.mousePosition - pressPosition;

            if (Mathf.Abs(drag.x) >= minSwipeDistance && Mathf.Abs(drag.x) > Mathf.Abs(drag.y) && Swipe != null)
            {
                Swipe(drag.x < 0 ? SwipeDirection.Left : SwipeDirection.Right);
            }
        }
    }
}
