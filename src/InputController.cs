/*
 * Awake publishes this component as the shared instance, and Update follows one mouse or touch
 * press at a time through _pressed, _swiped and _pressPosition. Listeners subscribe to the static
 * InputEvent, and raise forwards each detected swipe to them.
 */
using System;
using UnityEngine;

/// <summary>
/// Turns the player's swipes into input events: a press that moves further than swipeDistance
/// (a fraction of the screen width) raises one swipe in its main direction, then waits for the
/// release.
/// </summary>
public class InputController : MonoBehaviour
{
    public enum inputAction
    {
        swipeLeft,
        swipeRight,
        swipeUp,
        swipeDown
    }

    public static event Action<inputAction> InputEvent;

    private static InputController _instance;

    public bool initialized;
    public float swipeDistance = 0.05f;

    bool _pressed;
    bool _swiped;
    Vector3 _pressPosition;

    /// <summary>
    /// Logs an error if Awake has not run yet, but still returns the null instance.
    /// </summary>
    public static InputController GetInstance()
    {
        if (_instance == null)
            Debug.LogError("InputController not yet initialized");
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        initialized = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _pressed = true;
            _swiped = false;
            _pressPosition = Input.mousePosition;
        }

        if (_pressed && !_swiped && Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - _pressPosition;
            // The threshold is in pixels and scales with screen width; with 0.05 on a 1920-wide
            // screen, the press must travel 96 pixels.
            if (delta.magnitude >= swipeDistance * Screen.width)
            {
                _swiped = true;
                // Ties go vertical: a delta of (50, -50) raises swipeDown.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    raise(delta.x < 0 ? inputAction.swipeLeft : inputAction.swipeRight);
                else
                    raise(delta.y < 0 ? inputAction.swipeDown : inputAction.swipeUp);
            }
        }

        // Also clears the press when the button is no longer held, so a missed release still ends
        // it.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
            _pressed = false;
    }

    void raise(inputAction action)
    {
        if (InputEvent != null)
            InputEvent(action);
    }
}
