/*
 * Swaps the striker's balls when the drag area allows it. Outside classic mode, the swap only
 * happens while more than one ball remains.
 */
using UnityEngine;
using DG.Tweening;

public class SwapButton : MonoBehaviour {
    public MouseDrag dragBg;

    public void SwapBalls() {
        Debug.Log("Swap balls : " + dragBg.swapPossible);

        if (!dragBg.swapPossible)
            return;

        if (LevelManager.GameType == AppEnums.GameTypes.CLASSIC || LevelManager.currentBalls > 1) {
            Striker.instance.Swap();
            AudioManagar.instance.PlayButtonSound();
        }
    }
}
