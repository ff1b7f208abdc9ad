/*
 * Shows a short-lived score popup. It writes the score text, destroys itself after one second and
 * lifts its bonus image and value by 50 units for each count in ScoringHandler's Jpopcount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PopUpImageDetails
{
    public GameObject _Object;

    public GUIText _Score;

    public int _TextAtPosition;
}

public class ScorePopUp : GUIItemsManager
{
    private void Start()
    {
        base.Init();
        UnityEngine.Object.Destroy(base.gameObject, 1f);
        this.UpdateImage();
        this.IndexValue = ScoringHandler.mInstance.Jpopcount;
        RectTransform imageRect = this.BounusImag.GetComponent<RectTransform>();
        // For example, a Jpopcount of 2 moves both transforms up by 100 units.
        imageRect.position += new Vector3(0f, (float)(50 * this.IndexValue), 0f);
        RectTransform valueRect = this.BounusValuas.GetComponent<RectTransform>();
        valueRect.position += new Vector3(0f, (float)(50 * this.IndexValue), 0f);
    }

    private void Update()
    {
    }

    public void UpdateImage()
    {
        // With a _Score of 250, the text reads "+ 250".
        this._UpdatedScore3.text = "+ " + this._Score;
    }

    public int _Score;

    public Text _UpdatedScore3;

    private int mLength;

    public int IndexValue;

    public Transform BounusImag;

    public Transform BounusValuas;
}
