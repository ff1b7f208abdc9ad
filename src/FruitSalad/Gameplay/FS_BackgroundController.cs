using DG.Tweening;
using UnityEngine;

namespace FruitSalad.Gameplay
{
    /// <summary>
    /// The background's two windows, which slide shut when play starts and open when it ends.
    /// </summary>
    public class FS_BackgroundController : MonoBehaviour
    {
        public Transform LeftWindow;
        public Transform RightWindow;
        public float OpenOffset = 3f;
        public float Duration = 0.5f;

        public void OpenWindows()
        {
            MoveWindows(OpenOffset);
        }

        public void CloseWindows()
        {
            MoveWindows(0f);
        }

        private void MoveWindows(float offset)
        {
            LeftWindow.DOLocalMoveX(-offset, Duration);
            RightWindow.DOLocalMoveX(offset, Duration);
        }
    }
}
