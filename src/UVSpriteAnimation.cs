/*
 * Shows one cell of a _Column by _Row sprite sheet by scaling the texture to one cell and moving
 * its offset. With _Animation on, Update accumulates _Speed per second and steps to the next cell
 * each time the total passes 1, looping over miLength cells from _StartIndex; otherwise Start
 * shows a single fixed cell.
 */
using UnityEngine;

public class UVSpriteAnimation : MonoBehaviour {

    public int _Column;
    public int _Row;
    public int _StartIndex;
    public float _Speed;
    public bool _Animation;

    private int miIndexStartAni;
    public int miIndex;
    public int miLength;
    private float mfTime;

    private Vector2 mvScale;
    private Vector2 mvOffset;
    private Vector2 mvDiff;
	void Start () {
        miIndexStartAni = _StartIndex;

        mvOffset = Vector2.zero;
        mvDiff = Vector2.zero;

        // Cell size in UV units, e.g. 4 columns gives 0.25.
        mvDiff.x = 1f / _Column;
        mvDiff.y = 1f / _Row;

        mvScale = mvDiff;
        if (_Animation) {
            SetUV();
        }
        else {
            SetImageFrame(miIndex);
        }
        GetComponent<Renderer>().material.mainTextureScale = mvScale;
    }
	
	void Update () {
        if (_Animation) {
            mfTime += _Speed * Time.deltaTime;
            if (mfTime > 1) {
                // Reset to zero rather than reduced by 1, so leftover time is dropped and _Speed
                // is roughly cells per second.
                mfTime = 0;
                SetUV();
            }
            GetComponent<Renderer>().material.mainTextureOffset = mvOffset;
        }
	}

    void SetUV() {
        // When miIndex falls outside the miLength frames from the start index, playback returns to the start index.
        if (miIndex < miIndexStartAni || miIndex >= miIndexStartAni + miLength) {
            miIndex = miIndexStartAni;
        }

        mvOffset.x = mvDiff.x * (miIndex % _Column);
        // Rows count from the top but UV y starts at the bottom, hence the flip: with 4 columns
        // and 2 rows, index 5 gives an offset of (0.25, 0).
        mvOffset.y = mvDiff.y * (_Row - 1 - (miIndex / _Column));

        miIndex++;
    }

    void SetImageFrame(int pIndex) {
        _Animation = false;
        miIndex = _StartIndex;
        // The cell shown is the one at _StartIndex, and miIndex is set to it.
        mvOffset.x = mvDiff.x * (miIndex % _Column);
        mvOffset.y = mvDiff.y * (_Row - 1 - (miIndex / _Column));
        GetComponent<Renderer>().material.mainTextureOffset = mvOffset;
    }
}
