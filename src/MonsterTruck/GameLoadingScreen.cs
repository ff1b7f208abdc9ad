/*
 * Loads the "Game" scene additively in the background while two panels labelled "Loading" cover
 * the view, then slides the panels apart and destroys itself along with its camera. Update reads
 * the async operation once LoadGame has set Load, so the progress display waits for that call. The
 * displayed factor follows half the load progress during loading, then eases up to 1. Reaching 1
 * starts the panel slide, whose completion callback does the cleanup.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class GameLoadingScreen : MonoBehaviour
    {
        public GameObject _camera;

        public Transform _top;

        public Transform _bottom;

        public TextMesh _topText;

        public TextMesh _bottomText;
        private AsyncOperation asyncOp;
        private Vector3 mVec3HiderEndPosition;
        private float mfSWRatio;
        private float mfSHRatio;
        private float mfLoadFactor;
        private bool Animate;
        private bool Load;

        private void Start()
        {
            this.Load = false;
            this.mfSWRatio = Screen.width/1024f;
            this.mfSHRatio = Screen.height/768f;
            // An orthographic size is half the view height in world units, so at 768 px this is
            // 3.84. That is the distance the panels later travel.
            this._camera.GetComponent<Camera>().orthographicSize = Screen.height / 200f;
            // Start defers the scene load through Invoke instead of starting it directly.
            base.Invoke("LoadGame", 0f);
        }

        private void OnEnable()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        private void LoadGame()
        {
            this.Load = true;
            this.asyncOp = Application.LoadLevelAdditiveAsync("Game");
        }

        private void Update()
        {
            // asyncOp is null until LoadGame runs, so nothing may read it before Load is set.
            if (this.Load)
            {
                if (this.asyncOp.progress < 1.0)
                {
                    // Halving keeps the factor below 0.5 while loading, so "Loading." appears only
                    // once progress passes 0.4.
                    this.mfLoadFactor = this.asyncOp.progress/2f;
                    if (this.mfLoadFactor > 0.200000002980232)
                    {
                        this._topText.text = "Loading.";
                        this._bottomText.text = "Loading.";
                    }
                }
                if (this.asyncOp.progress >= 1.0)
                {
                    // After loading completes, the factor climbs at 0.8 per second. From just
                    // under 0.5 it needs about 0.63 s to reach 1.
                    this.mfLoadFactor = Mathf.MoveTowards(this.mfLoadFactor, 1f, 0.8f*Time.deltaTime);
                    if (this.mfLoadFactor < 0.300000011920929)
                    {
                        this._topText.text = "Loading..";
                        this._bottomText.text = "Loading..";
                    }
                    else
                    {
                        this._topText.text = "Loading...";
                        this._bottomText.text = "Loading...";
                    }
                    // Animate makes the slide start only once, even though this branch runs every
                    // frame afterwards.
                    if (this.mfLoadFactor >= 1.0 && !this.Animate)
                    {
                        this.Animate = true;
                        // 3.84 * Screen.height / 768 equals the camera's orthographic size, so
                        // each panel moves from the centre by half the view height.
                        Animations.Move(this._top.gameObject, new Vector3(0f, 0f, this._top.transform.localPosition.z), new Vector3(0f, 3.84f * Screen.height / 768f, this._top.transform.localPosition.z), 0f, 0.3f, true, EaseEffect.linear, 0, false, false, null);
                        // Only the bottom panel carries the callback, so cleanup is tied to the
                        // end of its move.
                        Animations.Move(this._bottom.gameObject, new Vector3(0f, 0f, this._bottom.transform.localPosition.z), new Vector3(0f, -3.84f * Screen.height / 768f, this._bottom.transform.localPosition.z), 0f, 0.3f, true, EaseEffect.linear, 0, false, false, new RTS.CallBack(this.DestroyObject));
                    }
                }
            }
        }

        private void DestroyObject()
        {
            Destroy(_camera);
            Destroy(gameObject);
        }
    }
}
