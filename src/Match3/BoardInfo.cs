/*
 * Holds a fixed grid of CellData references for the board, with bounds-tolerant indexing and a
 * query that gathers the cells currently of Normal type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Match3
{
    public class BoardInfo
    {
        public int MaxRow;
        public int MaxColumn;
        /// <summary>
        /// The grid is always 9 by 7, so the constructor sets MaxRow to 9 and MaxColumn to 7.
        /// </summary>
        public CellData[,] Cells = new CellData[9, 7];

        #region Properties

        public List<CellData> NormalCells
        {
            get
            {
                List<CellData> normalCells = new List<CellData>();
                // A foreach over a two-dimensional array visits every element, row by row, so an
                // empty slot would throw when its Type is read.
                foreach (CellData cell in Cells)
                {
                    if (cell.Type.Equals(CellData.CellType.Normal))
                        normalCells.AddUnique(cell, null);
                }
                return normalCells;
            }
        }

        #endregion
        #region Indexer
        public CellData this[int row, int column]
        {
            get
            {
                // Only the getter guards the bounds: an out-of-range read such as [9, 0] logs a
                // warning and yields null, while the setter lets the exception propagate.
                try
                {
                    return Cells[row, column];
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                    return null;
                }
            }
            set { Cells[row, column] = value; }
        }
        #endregion

        #region Constructor  =======================================================
        public BoardInfo()
        {
            MaxRow = Cells.GetLength(0);
            MaxColumn = Cells.GetLength(1);
        }
        #endregion
    }
}
