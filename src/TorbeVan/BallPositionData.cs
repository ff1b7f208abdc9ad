/*
 * Editor-made asset holding a list of ball positions and a minimum and maximum radius, created
 * from the GameDataObjects menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorbeVan
{
    [CreateAssetMenu(fileName = "BallPositionData", menuName = "GameDataObjects/BallPositionData", order = 1)]
    public class BallPositionData : ScriptableObject
    {
        public List<Vector3> ballPosition;
        public float randomMinRadius;
        public float randomMaxRadius;
    }
}
