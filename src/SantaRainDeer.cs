/*
 * Flies this object and its _Deer children across the screen. SetDeerMovement picks a random tilt,
 * side and height and places the object at x = -10 or 10, then Update moves it along its local x
 * each frame while bobbing the deer and redrawing the line between anchors. Leaving the box from
 * -10 to 10 in x and -8 to 8 in y deactivates it, and ResetPosition clears the started flag so
 * SetDeerMovement picks a new path before reactivating.
 */
using UnityEngine;

public class SantaRainDeer : MonoBehaviour {

    public GameObject[] _Deer = new GameObject[4];
    private Vector3[] mvIntPosDeer = new Vector3[4];
    public LineRenderer _lineRender;
    public Transform[] _lineRenderPos;
    public float _DeerLength;
    public float _SantaSpeed = 1.0f;
    public float _DeerSpeed = 10.0f;

    private bool mbStartSantaMove;
    private bool mbDirFlag;
    private float mfAngle;
    private float mfDeerMoveCount;
    private int miDeerDir;
    private int miSantaDir;
    private Vector3 mvSetAngle;

    void Start() {
        miSantaDir = 1;
        mbStartSantaMove = false;
        mfAngle = 0;
        miDeerDir = 1;
        _DeerSpeed = Mathf.Abs(_DeerSpeed);
        // Rest heights are captured after placement; they are local positions, so moving this
        // parent does not change them.
        SetDeerMovement();

        for (int i = 0; i < mvIntPosDeer.Length; i++) {
            mvIntPosDeer[i] = _Deer[i].transform.localPosition;
        }
    }

    /// <summary>
    /// mbStartSantaMove must be cleared first, because SetDeerMovement does nothing while it is
    /// true.
    /// </summary>
    public void ResetPosition() {
        miSantaDir = 1;
        mbStartSantaMove = false;
        mfAngle = 0;
        miDeerDir = 1;
        _DeerSpeed = Mathf.Abs(_DeerSpeed);
        SetDeerMovement();
        gameObject.SetActive(true);
    }

    void Update() {
        // Spawn points sit exactly on x = -10 or 10 and the test is strict, so a fresh placement
        // is not deactivated at once.
        if (transform.position.x < -10 || transform.position.x > 10 || transform.position.y < -8 || transform.position.y > 8)
            gameObject.SetActive(false);

        if (mbStartSantaMove) {

            for (int i = 0; i < _lineRenderPos.Length; i++) {
                // Each anchor index must be within the LineRenderer's position count.
                _lineRender.SetPosition(i, _lineRenderPos[i].position);
            }

            // Phase advances in degrees, so a _DeerSpeed of 10 completes one bob every 36 seconds.
            mfDeerMoveCount += _DeerSpeed * Time.deltaTime;
            float amount = Mathf.Sin(mfDeerMoveCount * Mathf.Deg2Rad);

            for (int i = 0; i < _Deer.Length; i++) {
                // The sign flips per deer, so neighbours bob in opposite phase: at a phase of 90
                // degrees deer 0 sits _DeerLength below its rest height and deer 1 the same
                // distance above.
                amount = -amount;
                Vector3 pos = _Deer[i].transform.localPosition;
                pos.y = mvIntPosDeer[i].y + amount * _DeerLength;
                _Deer[i].transform.localPosition = pos;
            }
            // Translate works in local space, so the z tilt set in SetDeerMovement makes the path
            // climb or descend.
            transform.Translate(miSantaDir * _SantaSpeed * Time.deltaTime, 0, 0);
        }
    }

    void SetDeerMovement() {

        if (!mbStartSantaMove) {
            mbStartSantaMove = true;
            // Int overload of Random.Range excludes the maximum, so the tilt is a whole degree
            // from -30 to 29 and dir below is 0 or 1.
            mfAngle = Random.Range(-30, 30);
            mfDeerMoveCount = 0;

            int dir = Random.Range(0, 2);

            Vector3 pos = transform.position;
            Vector3 scale = transform.localScale;

            if (mfAngle < 0)
                pos.y = Random.Range(0, -4);
            else
                pos.y = Random.Range(0, 8);

            if (dir == 0) {
                pos.x = -10;
                scale.x = Mathf.Abs(scale.x);
                // Entering from the left keeps a positive x scale and moves along +x; the height
                // chosen above is replaced here, using the opposite range for the tilt sign.
                miSantaDir = 1;

                if (mfAngle < 0)
                    pos.y = Random.Range(0, 8);
                else
                    pos.y = Random.Range(0, -4);
            }
            else {
                pos.x = 10;
                scale.x = -Mathf.Abs(scale.x);
                miSantaDir = -1;
            }

            mvSetAngle = transform.eulerAngles;
            mvSetAngle.Set(mvSetAngle.x, mvSetAngle.y, mfAngle);
            transform.eulerAngles = mvSetAngle;
            transform.position = pos;
            transform.localScale = scale;
        }
    }
}
