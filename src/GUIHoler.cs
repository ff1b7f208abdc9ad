/*
 * Groups GUI items so their entry and exit animations can start together; entry also activates the
 * optional holder object first.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIHoler
{
    public void DoEntryAnimation()
    {
        if (this._HolderItem != null)
        {
            this._HolderItem.gameObject.SetActive(true);
        }
        for (int i = 0; i < this._Items.Length; i++)
        {
            // Each item must carry a MenuItemEntryAnim component, and no completion callback is
            // passed.
            this._Items[i].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
        }
    }

    public void DoExitAnimation()
    {
        for (int i = 0; i < this._Items.Length; i++)
        {
            this._Items[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
        }
    }

    public GUIItem _HolderItem;

    public GUIItem[] _Items = new GUIItem[0];
}
