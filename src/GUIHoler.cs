using System;
using UnityEngine;

// Token: 0x020001AD RID: 429
[Serializable]
public class GUIHoler
{
    // Token: 0x06000E56 RID: 3670 RVA: 0x0006CF8C File Offset: 0x0006B18C
    public void DoEntryAnimation()
    {
        // The holder item is optional; when unset, only the listed items animate.
        if (this._HolderItem != null)
        {
            this._HolderItem.gameObject.SetActive(true);
        }
        for (int i = 0; i < this._Items.Length; i++)
        {
            // Every item must carry a MenuItemEntryAnim component; no completion callback is
            // passed.
            this._Items[i].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
        }
    }

    // Token: 0x06000E57 RID: 3671 RVA: 0x0006CFDC File Offset: 0x0006B1DC
    public void DoExitAnimation()
    {
        for (int i = 0; i < this._Items.Length; i++)
        {
            // The holder is not hidden here; only the items run exit animations.
            this._Items[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
        }
    }

    // Token: 0x040013B9 RID: 5049
    public GUIItem _HolderItem;

    // Token: 0x040013BA RID: 5050
    public GUIItem[] _Items = new GUIItem[0];
}
