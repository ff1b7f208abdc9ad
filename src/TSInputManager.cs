using UnityEngine;

/// <summary>
/// Reads the player's pointer while input is allowed: a horizontal swipe turns the board a
/// quarter turn with the finger, a tap drops the piece at once.
/// </summary>
public class TSInputManager : MonoBehaviour
{
    public static TSInputManager Instance;

    public bool canInput;
    public bool isFalling;

    // Pointer travel in pixels that counts as a swipe rather than a tap.
    public float swipeDistance = 50f;

    private Vector3 downPosition;
    private bool isDown;

    private void Awake() {
        Instance = this;
    }

    void Update() {
        if (!canInput || TSHelper.isPaused || TSHelper.isGameOver) {
            isDown = false;
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            downPosition = Input.mousePosition;
            isDown = true;
        }
        if (!isDown || !Input.GetMouseButtonUp(0)) return;
        isDown = false;

        Vector3 delta = Input.mousePosition - downPosition;
        if (Mathf.Abs(delta.x) >= swipeDistance && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) {
            // The front of the board follows the finger: a swipe to the right turns it by -90.
            // A dropped piece lands on the board as it stands.
            if (!TSPuzzleManager.Instance.isRotating && !isFalling)
                TSPuzzleManager.Instance.Rotate(delta.x > 0 ? -90f : 90f);
        }
        else if (delta.magnitude < swipeDistance && !isFalling) {
            isFalling = true;
            TSPuzzleManager.Instance.HardDrop();
        }
    }
}
