using System;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>
    /// Shows one GUI screen at a time. A screen is a prefab named as LoadScreen names it; the new
    /// screen is made after the delay and the old one is removed once its exit animation is done
    /// (what its scripts started meanwhile runs on until then). pCameraTurn tells that the caller
    /// turns the camera to the new screen on the circle. _LoadScreenWithoutAnimation (set in the
    /// scene) snaps the items to their end places instead of tweening them.
    /// </summary>
    public class ScreenHandler : MonoBehaviour
    {
        public Camera _GUICamera;
        public GameObject[] _Screens;
        /// <summary>The screen shown when the scene starts.</summary>
        public string _FirstScreen;
        public bool _LoadScreenWithoutAnimation;
        public static bool _shoppingIsDone;
        public Action onExitCompleteCallBack;

        GUIItemsHandler mCurScreen;

        void Awake()
        {
            onExitCompleteCallBack = OnExitComplete;
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(_FirstScreen)) LoadScreen(_FirstScreen);
        }

        public void LoadScreen(string pName, bool pCameraTurn = false, float pDelay = 0f)
        {
            StartCoroutine(Load(pName, pCameraTurn, pDelay));
        }

        System.Collections.IEnumerator Load(string pName, bool pCameraTurn, float pDelay)
        {
            if (pDelay > 0f) yield return new WaitForSeconds(pDelay);
            GameObject prefab = Array.Find(_Screens, s => s != null && s.name == pName);
            if (prefab == null) { Debug.LogError("ScreenHandler: no screen named " + pName); yield break; }
            GUIItemsHandler old = mCurScreen;
            GameObject screen = Instantiate(prefab);
            screen.name = pName;
            mCurScreen = screen.GetComponent<GUIItemsHandler>();
            mCurScreen._ScreenHandler = this;
            if (old != null)
            {
                // Items that report no exit animation leave nothing to wait for.
                if (old.GetComponentsInChildren<MenuItemExitAnimation>().Length == 0) Destroy(old.gameObject);
                else { mExiting.Add(old); old.State = ObjectAnimationState.Exiting; }
            }
        }

        // The screens still leaving; the one whose exit has ended reports its state Exit.
        System.Collections.Generic.List<GUIItemsHandler> mExiting = new System.Collections.Generic.List<GUIItemsHandler>();

        void OnExitComplete()
        {
            GUIItemsHandler done = mExiting.Find(s => s != null && s.State == ObjectAnimationState.Exit);
            if (done != null) { mExiting.Remove(done); Destroy(done.gameObject); }
        }
    }

    /// <summary>
    /// A mesh button: shows its state meshes and hands a click to the screen that holds it.
    /// </summary>
    public class GUIButton : MonoBehaviour
    {
        public Mesh _NormalStateMesh;
        public Mesh _HoverStateMesh;
        public Mesh _SelectedStateMesh;
        public Mesh _DisableStateMesh;
        protected bool _ButtonIsDisable;
        protected GUIItemsHandler _gUIItemsHandler;

        protected virtual void Awake()
        {
            _gUIItemsHandler = GetComponentInParent<GUIItemsHandler>();
        }

        public void SetDisable(bool pDisable)
        {
            _ButtonIsDisable = pDisable;
            SetMesh(pDisable ? _DisableStateMesh : _NormalStateMesh);
        }

        void SetMesh(Mesh pMesh)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && pMesh != null) filter.mesh = pMesh;
        }

        void OnMouseDown()
        {
            if (!_ButtonIsDisable) SetMesh(_SelectedStateMesh);
        }

        void OnMouseUpAsButton()
        {
            if (_ButtonIsDisable) return;
            SetMesh(_NormalStateMesh);
            if (_gUIItemsHandler != null) _gUIItemsHandler.OnSelectedEvent(gameObject);
        }
    }

    /// <summary>Fits a GUI item to the screen: scales it by the screen height against the 768 pixel reference.</summary>
    public class Resize_GUI : MonoBehaviour
    {
        public void Init()
        {
            if (mbResized) return;
            mbResized = true;
            transform.localScale = transform.localScale * (Screen.height / 768f);
        }
        bool mbResized;
    }

    [Serializable]
    public class AnimationParam
    {
        public float _Duration;
        public float _Delay;
        public EaseEffect _easeEffect;
        public int _RepeatCount;
        public bool _PingPong;
    }

    /// <summary>The screens and trucks sit on a circle around the GUI camera, one slot every 72 degrees.</summary>
    public static class CirclePoint
    {
        public static Vector3 DefaultPosition(float pRadius, int pSlot)
        {
            float a = DefaultRotation(pSlot) * Mathf.Deg2Rad;
            return new Vector3(pRadius * Mathf.Sin(a), 0f, pRadius * Mathf.Cos(a));
        }

        public static float DefaultRotation(int pSlot)
        {
            return 72f * pSlot;
        }
    }

    public enum SpawnCombination { None, T, R, S, TR, TS, RS, TRS }
    public enum SequenceCombination { None }
    public enum ObjectAnimationState { None, Enter, Settled, Exiting, Exit }
    public enum PrevScreen { None, MainMenu, ShopScreen, Mission, Revive, GameOver, GamePlay, Other }
    public enum SubMenu { Mission, Upgrade }
    public enum UpgradeType { None, Fuel, Damage, ScoreMultplier, StuntMultiplier }
}
