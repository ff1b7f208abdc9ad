/*
 * Represents one board cell whose type drives both its visuals and its obstacle state. Assigning a
 * type toggles the cell's own and child sprite renderers, sets the life count for breakable kinds
 * and shows the matching obstacle sprite. TakeDamage lowers the lives, steps the obstacle sprite
 * through its list, and once lives reach zero turns the cell Normal and reports to GameManager.
 * Assign must run before the cell name means anything, since UpdateName reads Row and Column.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Match3
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class CellData : MonoBehaviour
    {
        #region Nested Classes  ====================================================
        public enum CellType
        {
            Locked = 0,
            Normal,
            BreakableType1,
            BreakableType2
        }
        #endregion

        #region Editor Fields  =====================================================
        [Header("Data")]
        public int Row;
        public int Column;
        private int _currentLives;
        private int _maxLives;
        private CellType _type;

        [Header("Look and Feel")]
        public SpriteRenderer ObstacleSpriteRenderer;
        public List<Sprite> BreakableType1;
        public List<Sprite> BreakableType2;
        #endregion

        #region Properties  ========================================================
        /// <summary>
        /// Type can only be changed through Assign, AssignType or TakeDamage, and each change
        /// reapplies the whole visual state for the new kind.
        /// </summary>
        public CellType Type
        {
            get { return _type; }

            private set
            {
                _type = value;

                switch (value)
                {
                    case CellType.Locked:
                        SpriteRenderer.Deactivate();
                        ChildSpriteRenderers.ForEach(x => x.Deactivate());
                        break;

                    case CellType.Normal:
                        SpriteRenderer.Activate();
                        ChildSpriteRenderers.ForEach(x => x.Activate());

                        // This step must come after the child loop, because the obstacle renderer
                        // would otherwise be reactivated along with the other child renderers.
                        if (ObstacleSpriteRenderer)
                            ObstacleSpriteRenderer.Deactivate();

                        break;

                    case CellType.BreakableType1:
                        SpriteRenderer.Activate();
                        ChildSpriteRenderers.ForEach(x => x.Activate());

                        // Every assignment of a breakable type resets the lives to full, even if
                        // the cell already had that type.
                        _currentLives = _maxLives = 1;

                        if (ObstacleSpriteRenderer)
                        {
                            ObstacleSpriteRenderer.Activate();
                            // Full health shows the last sprite in the list; damage later selects
                            // earlier indices.
                            ObstacleSpriteRenderer.sprite
                                = BreakableType1[BreakableType1.Count - 1];
                        }
                        break;

                    case CellType.BreakableType2:
                        SpriteRenderer.Activate();
                        ChildSpriteRenderers.ForEach(x => x.Activate());

                        _currentLives = _maxLives = 2;

                        if (ObstacleSpriteRenderer)
                        {
                            ObstacleSpriteRenderer.Activate();
                            ObstacleSpriteRenderer.sprite
                                = BreakableType2[BreakableType2.Count - 1];
                        }
                        break;
                }
            }
        }
        #endregion

        #region Private Properties  ================================================
        /// <summary>
        /// Fetched with GetComponent on each access; RequireComponent keeps the component present
        /// on the object.
        /// </summary>
        private SpriteRenderer SpriteRenderer
        {
            get { return GetComponent<SpriteRenderer>(); }
        }

        /// <summary>
        /// GetComponentsInChildren also returns the renderer on this object itself, so the loops
        /// above touch it twice.
        /// </summary>
        private List<SpriteRenderer> ChildSpriteRenderers
        {
            get { return GetComponentsInChildren<SpriteRenderer>().ToList(); }
        }
        #endregion  

        #region Private Methods  ===================================================
        private void UpdateName()
        {
            gameObject.name = string.Format("Cell-{0},{1}", Row, Column);
        }
        #endregion

        #region Public Methods  ====================================================
        /// <summary>
        /// Row and Column are set before the type and the name so that UpdateName produces
        /// "Cell-row,column", for example "Cell-3,5".
        /// </summary>
        public void Assign(int row, int column, CellType type)
        {
            Column = column;
            Row = row;
            Type = type;

            UpdateName();
        }

        public void AssignType(CellType type)
        {
            Type = type;
        }

        public void TakeDamage(int amount = 1)
        {
            // Locked and Normal cells have no lives, so damage to them is ignored.
            if (Type == CellType.Locked || Type == CellType.Normal)
                return;

            // The upper bound is the current value, so a negative amount cannot raise the lives,
            // and the lower bound keeps them at zero or above.
            _currentLives = Mathf.Clamp(_currentLives - amount, 0, _currentLives);

            if (ObstacleSpriteRenderer)
            {
                switch (Type)
                {
                    case CellType.BreakableType1:
                        // The index is lives lost minus one. For BreakableType2 with two lives,
                        // the first hit leaves 1 life and shows index 0, and the second hit leaves
                        // 0 lives and shows index 1.
                        ObstacleSpriteRenderer.sprite
                            = BreakableType1[_maxLives - _currentLives - 1];
                        break;
                    case CellType.BreakableType2:
                        ObstacleSpriteRenderer.sprite
                            = BreakableType2[_maxLives - _currentLives - 1];
                        break;
                }
            }

            // At zero lives the cell becomes Normal, which hides the obstacle again through the
            // Type setter, and the game manager is notified once for each obstacle cleared.
            if (_currentLives <= 0)
            {
                ObstacleSpriteRenderer.Deactivate();
                Type = CellType.Normal;
                GameManager.Instance.ObstacleDestroyed();
            }
        }
        #endregion        
    }
}
