using System;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>The road's themes; Type_0 picks one at random.</summary>
    public enum Environment { Type_0 = 0, City = 1, Forest = 2, Desert = 3 }

    /// <summary>The road segment prefabs: a start, a revive segment, 15 easy, 15 medium and 20 hard.</summary>
    [Serializable]
    public class EnvironmentPath
    {
        public GameObject _startPath, _revivePath;
        public GameObject[] _easyLevelPath, _mediumLevelPath, _hardLevelPath;
    }

    /// <summary>The scenery prefabs of one theme, one for each road segment.</summary>
    [Serializable]
    public class EnvironmentBG
    {
        public GameObject _startBG, _reviveBG;
        public GameObject[] _easyLevelBG, _mediumLevelBG, _hardLevelBG;
    }

    /// <summary>The scenery made for one theme.</summary>
    public class EnvironmentContainer
    {
        public Transform _startPathBG, _revivePathBG;
        public Transform[] _easyLevelPathBG = new Transform[15];
        public Transform[] _mediumLevelPathBG = new Transform[15];
        public Transform[] _hardLevelPathBG = new Transform[20];
    }

    /// <summary>The far background of the run: its theme's material, scrolled with the truck.</summary>
    public class BackgroundScroller : MonoBehaviour
    {
        public static BackgroundScroller Instance;
        public Material[] _Materials;
        public float _Speed = 0.001f;
        Vector3 mStartPosition;

        void Awake()
        {
            Instance = this;
            mStartPosition = transform.position;
        }

        void Update()
        {
            if (CarController.Inctance == null || DataHadler.GamePause) return;
            Renderer r = GetComponent<Renderer>();
            if (r != null && r.material != null) r.material.mainTextureOffset = new Vector2(CarController.Inctance.transform.position.x * _Speed, 0f);
        }

        public void ResetBg()
        {
            transform.position = mStartPosition;
        }

        public void SetBackground(Environment pEnvironment)
        {
            Renderer r = GetComponent<Renderer>();
            if (r != null && _Materials != null && (int)pEnvironment >= 1 && (int)pEnvironment <= _Materials.Length)
                r.sharedMaterial = _Materials[(int)pEnvironment - 1];
        }
    }
}
