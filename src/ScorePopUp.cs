using System;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x020002BF RID: 703
[Serializable]
public class PopUpImageDetails
{
    // Token: 0x04001ED9 RID: 7897
    public GameObject _Object;

    // Token: 0x04001EDA RID: 7898
    public GUIText _Score;

    // Token: 0x04001EDB RID: 7899
    public int _TextAtPosition;
}

// Token: 0x020002C0 RID: 704
public class ScorePopUp : GUIItemsManager
{
    // Token: 0x06001464 RID: 5220 RVA: 0x000A0BB4 File Offset: 0x0009EDB4
    private void Start()
    {
        base.Init();
        // The popup destroys itself 1 second after Start.
        UnityEngine.Object.Destroy(base.gameObject, 1f);
        // _Score must be set before Start runs, because the text is built here.
        this.UpdateImage();
        this.IndexValue = ScoringHandler.mInstance.Jpopcount;
        RectTransform imageRect = this.BounusImag.GetComponent<RectTransform>();
        // The image and the value both move up 50 units per Jpopcount; a count of 2 raises them
        // 100.
        imageRect.position += new Vector3(0f, (float)(50 * this.IndexValue), 0f);
        RectTransform valueRect = this.BounusValuas.GetComponent<RectTransform>();
        valueRect.position += new Vector3(0f, (float)(50 * this.IndexValue), 0f);
    }

    // Token: 0x06001465 RID: 5221 RVA: 0x000A0C64 File Offset: 0x0009EE64
    private void Update()
    {
    }

    // Token: 0x06001466 RID: 5222 RVA: 0x000A0C68 File Offset: 0x0009EE68
    public void UpdateImage()
    {
        // A score of 250 shows as "+ 250".
        this._UpdatedScore3.text = "+ " + this._Score;
    }

    // Token: 0x04001EE0 RID: 7904
    public int _Score;

    // Token: 0x04001EE1 RID: 7905
    public Text _UpdatedScore3;

    // Token: 0x04001EE2 RID: 7906
    private int mLength;

    // Token: 0x04001EE3 RID: 7907
    public int IndexValue;

    // Token: 0x04001EE4 RID: 7908
    public Transform BounusImag;

    // Token: 0x04001EE5 RID: 7909
    public Transform BounusValuas;
}
