/*
 * Tuning asset for the throw. BallController compares swipeDelta against release movement and
 * feeds maxDistanceFromStumps, maxProjectileAngle and verticalOffsetMultiplier into its speed and
 * direction math.
 */
using UnityEngine;

namespace TorbeVan
{
    [CreateAssetMenu(fileName = "PlayerInputData", menuName = "GameDataObjects/PlayerInputData", order = 1)]
    public class PlayerInputData : ScriptableObject
    {
        public float swipeDelta;
        public float maxDistanceFromStumps;
        public float maxProjectileAngle;
        public float verticalOffsetMin;
        public float verticalOffsetMultiplier;
        public float timer;
    }
}
