/*
 * Asset of shared tuning values created from the GameDataObjects menu. BallController scales its
 * wind force by windSpeedForce, and CameraController compares the camera's distance to the stumps
 * against camFollowDistance.
 */
using UnityEngine;

namespace TorbeVan
{
    [CreateAssetMenu(fileName = "GlobalData", menuName = "GameDataObjects/GlobalData", order = 1)]
    public class GlobalData : ScriptableObject
    {
        public bool isAudioOn;
        public int windspeedLevel;
        public int windspeedLevelAdvanced;
        public float windSpeedForce;
        public float windSpeedMin;
        public float windSpeedMax;
        public float stumpHitWaitTime;

        public float timeTrialTime;
        public float timeTrialRewardTime;

        public int targetModeTotalBallsAlloted;

        public float camFollowDistance;

        public int hitsToFireBall;
        public int hitsToSuperFireBall;

        public float reviveGameTimer;

        public string playStoreUrl;
        public string appStoreUrl;
    }
}
