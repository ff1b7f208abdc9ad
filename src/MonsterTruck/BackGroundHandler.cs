using System;
using UnityEngine;

namespace MonsterTruck
{
    public class BackGroundHandler : MonoBehaviour 
    {
        public static BackGroundHandler _ScrBackGroundHandlerInstance;

        /// <summary>
        /// Assign the array of Background material from Inspector
        /// </summary>
        public Material[] _BGMaterials;

        public Camera _BGCamera;

        private Environment meSelectedEnvironment;

        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start()
        {
            // Orthographic size of half the screen height in 100-pixel units keeps one world unit
            // at 100 screen pixels.
            _BGCamera.orthographicSize = Screen.height / 200.0f;
            // Stretches the quad to fill the screen at that scale: 1024 pixels wide gives 10.24
            // units.
            transform.localScale = new Vector3(10.24f * Screen.width/1024.0f, 7.68f * Screen.height/768.0f);

            _ScrBackGroundHandlerInstance = this;
            meSelectedEnvironment = DataHadler.Environment;

            // We assign a random environment if type 0 is selected.
            if (meSelectedEnvironment == Environment.Type_0)
            {
                // Random.Range with ints excludes the upper bound, so this yields 1, 2 or 3; the
                // choice is saved so later reads match.
                meSelectedEnvironment = (Environment)UnityEngine.Random.Range (1, 4);
                DataHadler.Environment = meSelectedEnvironment;
            }

            ChangeBackGround((int)meSelectedEnvironment);
        }

        /// <summary>
        /// Changes the back ground.
        /// </summary>
        /// <param name="pSelectedEnvironment">P selected environment.</param>
        public void ChangeBackGround(int pSelectedEnvironment)
        {
            // Environment values start at 1, hence the minus one; _BGMaterials needs at least as
            // many entries as the highest value passed.
            GetComponent<Renderer>().sharedMaterial = _BGMaterials[pSelectedEnvironment-1];
        }

        public Environment CurrentSelectedEnvironment
        {
            set { meSelectedEnvironment = value; }
            get { return meSelectedEnvironment; }
        }
    }
}
