/*
 * Holds an obstacle's grid row, column and type on a GameObject that must also carry a
 * SpriteRenderer. The private SpriteRenderer property looks the component up on every access. A
 * default sprite and a damaged sprite are kept in fields.
 */
using UnityEngine;

namespace Match3
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ObstacleData : MonoBehaviour
    {
        private int _column = 0;
        private int _row = 0;
        [SerializeField]
        public ObstacleType Type;

        private SpriteRenderer SpriteRenderer
        {
            get
            {
                return GetComponent<SpriteRenderer>();
            }
        }

        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                _column = value;
            }
        }

        public int Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = value;
            }
        }

        private Sprite _defaultSprite = null;
      
        public Sprite DamagedSprite = null;

        /// <summary>
        /// None comes first, so a new component's Type is None until it is set.
        /// </summary>
        [System.Serializable]
        public enum ObstacleType
        {
            None,
            ObstacleType1,
            ObstacleType2
        }
    }
}
