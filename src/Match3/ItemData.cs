/*
 * Component for a single board item that stores its grid position, kind, bonus and matchability,
 * and can swap between a highlight sprite and its default sprite. Assign sets all identity fields
 * together, re-enables matching and renames the object after its position. The default sprite is
 * captured in Start, so HighLight only restores a real sprite once Start has run.
 */
using System;
using UnityEngine;

namespace Match3
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ItemData : MonoBehaviour
    {
        #region Nested -----------------------------------------------------------------------------

        [Serializable]
        public enum ItemType
        {
            /// <summary>
            /// None sits below zero, the six ordinary kinds take 0 to 5, and WildCard and Ball take
            /// 6 and 7.
            /// </summary>
            None = -1,
            Item1 = 0,
            Item2 = 1,
            Item3 = 2,
            Item4 = 3,
            Item5 = 4,
            Item6 = 5,
            WildCard = 6,
            Ball = 7
        }

        #endregion Nested --------------------------------------------------------------------------

        #region Editor Variables -------------------------------------------------------------------

        private int _column;
        private int _row;
        [SerializeField] public ItemType Type;
        [SerializeField] public BonusType Bonus;
        private Sprite _defaultSprite;
        public Sprite HighlightSprite;

        #endregion Editor Variables ----------------------------------------------------------------

        #region Properties -------------------------------------------------------------------------

        /// <summary>
        /// Looked up with GetComponent on every access rather than cached.
        /// </summary>
        private SpriteRenderer SpriteRenderer => GetComponent<SpriteRenderer>();

        public bool Matchable { get; set; }

        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public BonusType EffectedBy { get; set; }

        #endregion Properties ----------------------------------------------------------------------

        #region Unity Functions --------------------------------------------------------------------

        /// <summary>
        /// The sprite is captured only if none is stored yet, so the first sprite seen at Start
        /// becomes the restore target.
        /// </summary>
        private void Start()
        {
            if (_defaultSprite == null)
                _defaultSprite = SpriteRenderer.sprite;
        }

        #endregion Unity Functions -----------------------------------------------------------------

        #region Public Functions -------------------------------------------------------------------

        /// <summary>
        /// Each Assign makes the item matchable again, whatever its earlier state.
        /// </summary>
        public void Assign(int row, int column, ItemType type, BonusType bonusType)
        {
            Column = column;
            Row = row;
            Type = type;
            Bonus = bonusType;
            Matchable = true;

            UpdateName();
        }

        public void SetMatchable(bool isMatchable)
        {
            Matchable = isMatchable;
        }

        public void UpdateName()
        {
            // Names the object "row,column", for example "3,5".
            gameObject.name = $"{Row},{Column}";
        }

        public bool IsSameType(ItemData otherItemData)
        {
            // The == check uses Unity's overloaded equality, which also treats destroyed objects
            // as null, while ReferenceEquals catches a plain null reference; either case throws.
            if (otherItemData == null || ReferenceEquals(otherItemData, null))
                throw new ArgumentException("OtherItem is not valid or null");

            // Only the kind is compared, so bonuses are ignored and a WildCard matches only
            // another WildCard here.
            return Type.Equals(otherItemData.Type);
        }

        public void HighLight(bool isActive)
        {
            // Without a highlight sprite both highlighting and un-highlighting do nothing.
            if (HighlightSprite == null)
                return;

            if (isActive)
                SpriteRenderer.sprite = HighlightSprite;
            else
                SpriteRenderer.sprite = _defaultSprite;
        }

        #endregion Public Functions ----------------------------------------------------------------
    }
}
