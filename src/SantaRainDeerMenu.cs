/*
 * Flies this object and its _Deer children past the main camera. Start parents it to the camera,
 * places it 5 units left or right of the camera's starting x with a random tilt and height, and
 * schedules its destruction after 6.5 seconds. Update moves it along local x while bobbing the
 * deer and redrawing the line; with no bounds check here, the timed destroy ends the flight.
 */
using UnityEngine;

public class SantaRainDeerMenu : MonoBehaviour {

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
    private Vector3 ClampPos;

    void Start() {
        miSantaDir = 1;
        mbStartSantaMove = false;
        mfAngle = 0;
        miDeerDir = 1;
        _DeerSpeed = Mathf.Abs(_DeerSpeed);

        // As a child of the camera the flight follows any camera movement; positions set later are
        // still world positions.
        transform.parent = Camera.main.transform;

        // Camera world position as of Start; the spawn x is measured from it, e.g. a camera at x =
        // 3 gives a spawn x of -2 or 8.
        ClampPos = Camera.main.transform.position;
        SetDeerMovement();

        Destroy(gameObject, 6.5f);

        for (int i = 0; i < mvIntPosDeer.Length; i++) {
            mvIntPosDeer[i] = _Deer[i].transform.localPosition;
        }
    }

    void Update() {
        if (mbStartSantaMove) {

            for (int i = 0; i < _lineRenderPos.Length; i++) {
                _lineRender.SetPosition(i, _lineRenderPos[i].position);
            }

            mfDeerMoveCount += _DeerSpeed * Time.deltaTime;
            float amount = Mathf.Sin(mfDeerMoveCount * Mathf.Deg2Rad);

            for (int i = 0; i < _Deer.Length; i++) {
                // Alternating the sign puts adjacent deer in opposite phase of the bob.
                amount = -amount;
                Vector3 pos = _Deer[i].transform.localPosition;
                pos.y = mvIntPosDeer[i].y + amount * _DeerLength;
                _Deer[i].transform.localPosition = pos;
            }
            // Local-space translation, so the z tilt makes the path rise or fall.
            transform.Translate(miSantaDir * _SantaSpeed * Time.deltaTime, 0, 0);

        }
    }

    void SetDeerMovement() {

        if (!mbStartSantaMove) {
            mbStartSantaMove = true;
            // Int overload of Random.Range excludes the maximum, giving a whole-degree tilt from
            // -20 to 19.
            mfAngle = Random.Range(-20, 20);
            mfDeerMoveCount = 0;

            int dir = Random.Range(0, 2);

            Vector3 pos = transform.position;
            Vector3 scale = transform.localScale;

            if (mfAngle < 0)
                pos.y = Random.Range(2, 0);
            else
                pos.y = Random.Range(2, 4);

            if (dir == 0) {
                pos.x = ClampPos.x - 5;
                scale.x = Mathf.Abs(scale.x);
                miSantaDir = 1;
                if (mfAngle < 0)
                    pos.y = Random.Range(2, 4);
                else
                    pos.y = Random.Range(2, 0);
            }
            else {
                pos.x = ClampPos.x + 5;
                scale.x = - Mathf.Abs(scale.x);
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
