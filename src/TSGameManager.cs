/*
 * Holds the scene roots for the puzzle (patterns, shadows, warnings and drop bursts) and passes
 * game-wide actions to them, or to the other managers through their static Instance fields. Awake
 * sets up the singleton, the sound state and physics timing before any Start runs. ResetGame
 * clears the pieces and then resets the raycast, spawn and puzzle state, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TSGameManager : MonoBehaviour
{
    public static TSGameManager Instance;

    public Transform Plane;
    public Transform Raycast;
    public Transform Shadow;
    public Transform Patterns;
    public Transform Warnings;
    public Transform Blast;
    public Transform Drop;


    public int score;
    public int multiplier = 1;

    void Awake() {
        Instance = this;
        TSSoundManager.Instance.InitSoundState();
        // Gravity is stronger than Unity's default. The physics step is fixed at 0.02 s, and frame
        // time is capped near a third of a second.
        Physics.gravity = new Vector3(0, -30f, 0);
        Physics2D.gravity = new Vector3(0, -30f, 0);
        Time.fixedDeltaTime = 1f/ 50f;
        Time.maximumDeltaTime = 0.33333f;
    }

    void Start() {
        TSSoundManager.Instance.PlayMusic();
    }

    void Update() {
        
    }

    /// <summary>
    /// Adds to the shared TSHelper.score rather than to the score field, then reports the old and
    /// new totals to the session and refreshes the UI.
    /// </summary>
    public void AddScore(int value) {
        int previousScore = TSHelper.score;
        TSHelper.score += value;
        TSMPLHelper.Instance.UpdateScore(previousScore, TSHelper.score);
        TSUIManager.Instance.UpdateScore();
    }

    public void RemoveEmptyPatterns() {
        foreach (Transform pattern in Patterns) {
            if (pattern.GetComponent<TSPattern>()._cubes.Count == 0) {
                // Destroy takes effect at the end of the frame, so destroying children while
                // iterating over them skips none.
                Destroy(pattern.gameObject);
            }
        }
    }

    void DestroyPatterns() {
        TSSoundManager.Instance.PlaySFX(SFX.blast);
        for (int i = 0; i < Patterns.childCount; i++) {
            Destroy(Patterns.GetChild(i).gameObject,1f);
        }
        for (int i = 0; i < TSPuzzleManager.Instance.spawn.childCount; i++) {
            Destroy(TSPuzzleManager.Instance.spawn.GetChild(i).gameObject,1f);
        }
    }

    public void UpdateJoints() {
        foreach (Transform pattern in Patterns) {
            pattern.GetComponent<TSPattern>().UpdateJoints();
        }
    }

    public void InitJoints(Transform pattern) {
        pattern.GetComponent<TSPattern>().InitJoints();
    }

    public void ResetGame() {
        DestroyPatterns();
        TSHelper.isGameOver = false;
        TSHelper.score = 0;
        TSRaycastManager.Instance.RePositionRaycast();
        TSSpawnManager.Instance.ResetValues();
        TSPuzzleManager.Instance.InitData();
    }

    public GameObject GetWarning(Vector3 pos) {
        Vector2Int shadowV3 = new Vector2Int(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.z));
        GameObject warning=null;
        for (int i = 0; i < Warnings.childCount; i++) {
            // Matches on rounded x and z only, ignoring height. It returns the first warning in
            // the same column, or null if there is none.
            Vector2Int warningV3 = new Vector2Int(Mathf.RoundToInt(Warnings.GetChild(i).position.x), Mathf.RoundToInt(Warnings.GetChild(i).position.z));
            if (warningV3 == shadowV3) {
                warning = Warnings.GetChild(i).gameObject;
                break;
            }
        }
        return warning;
    }

    public void DropBurst() {

        for (int i = 0; i < Shadow.childCount; i++) {
            // Drop children are paired with Shadow children by index, so Drop needs at least as
            // many children as Shadow. Only shadows tagged Fit get a burst.
            if (Shadow.GetChild(i).tag == "Fit") {
                Drop.GetChild(i).gameObject.SetActive(true);
                Drop.GetChild(i).transform.position = Shadow.GetChild(i).transform.position;
                Drop.GetChild(i).GetComponent<ParticleSystem>().Play();
            }
        }

        // After one second every burst is hidden, whether or not it played.
        LeanTween.delayedCall(1, () => {
            foreach (Transform burst in Drop) {
                burst.gameObject.SetActive(false);
            }
        });
    }

    public void SetShadowState(bool isActive) {
        foreach (Transform shadow in Shadow) {
            shadow.gameObject.SetActive(isActive);
            // Each shadow's tag returns to Unfit, so DropBurst skips it until it is tagged Fit
            // again.
            shadow.tag = "Unfit";
        }
    }

    public void SetWarningState(bool isActive) {
        foreach (Transform warning in Warnings) {
            warning.gameObject.SetActive(isActive);
        }
    }

    public void SetPatternVelocity() {
        foreach (Transform pattern in Patterns) {
            pattern.GetComponent<TSPattern>().SetVelocity();
        }
    }

    public void SetBlockKinematicState(bool state) {
        foreach (Transform pattern in Patterns) {
            if (state) {
                pattern.GetComponent<TSPattern>().ResetVelocity();
            }
            else {
                pattern.GetComponent<TSPattern>().SetVelocity();
            }
        }
    }

    IEnumerator ResetRigidbodyPos() {
        int j = 0;
        // Waits for the current frame to finish, then snaps each body and pattern to whole units
        // with an odd y. For example, y 4.2 rounds to 4 and becomes 5, while 2.8 rounds to 3 and
        // stays 3.
        yield return new WaitForEndOfFrame();
        foreach (Transform pattern in Patterns) {
            Transform rigidbodies = pattern.GetComponent<TSPattern>().rigidbodies;
            for (j = 0; j < rigidbodies.childCount; j++) {
                Transform rigidbody = rigidbodies.GetChild(j);
                float y = Mathf.Round(rigidbody.position.y);
                y += y % 2 == 0 ? 1 : 0;
                rigidbody.position = new Vector3(Mathf.Round(rigidbody.position.x), y, Mathf.Round(rigidbody.position.z));
            }
            float py = Mathf.Round(pattern.position.y);
            py += py % 2 == 0 ? 1 : 0;
            pattern.position = new Vector3(Mathf.Round(pattern.position.x), py, Mathf.Round(pattern.position.z));
        }
    }

}
