/*
 * Destroys its GameObject on the first Update that finds no children, and holds an id and
 * grandchild flag that SetParameters sets and GetId reads back.
 */
using UnityEngine;

public class StaticDestroy : MonoBehaviour {

    public int _Id;
    public bool isGrandChildToPattern;

    void Start() {
    }

    void Update () {
        if (transform.childCount == 0) {
            Destroy(gameObject);
        }
	}

    public void SetIsGrandChildToPattern(bool state) {
        isGrandChildToPattern = state;
    }

    public void SetParameters(bool tIsGrandChildToPattern, int tId) {
        isGrandChildToPattern = tIsGrandChildToPattern;
        _Id = tId;
    }

    public int GetId() {
        return _Id;
    }
}
