/*
 * Shows a timed loading cover before gameplay starts: two text panels count up dots over about two
 * seconds, then a door sound plays and the truck is created. The panels then slide off and the
 * gameplay GUI screen loads. Start must run first, because it caches the sound handler that Update
 * uses. It also resets the GUI camera and cycles the game objects off and on.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class LoadingScreenHandler : GUIItemsHandler
    {
        public Transform _top;

        public Transform _bottom;

        public TextMesh _topText;

        public TextMesh _bottomText;

        private float mfLoadFactor;

        private bool Animate;

        private SoundHandler shInstance;

        private void Start()
        {
            // Garbage is collected here, while the cover hides any pause.
            GarbageCollectManager.Collector();
            this.shInstance = SoundHandler.Instance;
            this.Init();
            // The GUI camera is put back at the origin looking straight ahead, so the panels' zero
            // positions line up with the view centre.
            _ScreenHandler._GUICamera.transform.position = new Vector3(0f, 0f, -10f);
            _ScreenHandler._GUICamera.transform.eulerAngles = Vector3.zero;
            GameManager.Instance.DeActivateObjects();
            GameManager.Instance.ActivateObjects();
            this._topText.text = "Loading";
            this._bottomText.text = "Loading";
        }

        private void Update()
        {
            // This is a fixed timer with no link to any load progress. At 0.5 per second it
            // reaches 1 after 2 s.
            this.mfLoadFactor = Mathf.MoveTowards(this.mfLoadFactor, 1f, 0.5f*Time.deltaTime);
            // The bands use strict bounds. A frame landing exactly on 0.3 or 0.6 updates no text
            // and keeps the previous label.
            if (this.mfLoadFactor > 0.200000002980232 && this.mfLoadFactor < 0.300000011920929)
            {
                this._topText.text = "Loading.";
                this._bottomText.text = "Loading.";
            }
            if (this.mfLoadFactor > 0.300000011920929 && this.mfLoadFactor < 0.600000023841858)
            {
                this._topText.text = "Loading.";
                this._bottomText.text = "Loading..";
            }
            if (this.mfLoadFactor > 0.600000023841858 && this.mfLoadFactor < 1.0)
            {
                this._topText.text = "Loading...";
                this._bottomText.text = "Loading.";
            }
            // Animate limits the sound, truck creation and slide to one time only.
            if (this.mfLoadFactor >= 1.0 && !this.Animate)
            {
                shInstance.PlayAudio(shInstance.tranDoor, true);
                this.Animate = true;
                StartCoroutine(GameManager.Instance.CreateTruck());
                Animations.Move(this._top.gameObject, new Vector3(0f, 0f, this._top.transform.localPosition.z), new Vector3(0f, 3.84f*Screen.height/768f, this._top.transform.localPosition.z), 0.2f, 0.3f, true, EaseEffect.linear, 0, false, false, null);
                // When the bottom panel's move completes, LoadGameplay switches to the gameplay
                // GUI screen.
                Animations.Move(this._bottom.gameObject, new Vector3(0f, 0f, this._bottom.transform.localPosition.z), new Vector3(0f, -3.84f*Screen.height/768f, this._bottom.transform.localPosition.z), 0.2f, 0.3f, true, EaseEffect.linear, 0, false, false, new RTS.CallBack(this.LoadGameplay));
            }
        }

        private void LoadGameplay()
        {
            this.GetComponent<LoadingScreenHandler>()._ScreenHandler.LoadScreen("GamePlayGUIScreen", false, 0f);
        }
    }
}
