/*
 * Collects the game objects affected by a board change and exposes them through a LINQ Distinct
 * view, alongside a MaxDistance value that callers set and read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Match3
{
    public class AlteredItemsInfo
    {
        public AlteredItemsInfo()
        {

            NewItems = new List<GameObject>();
        }

        List<GameObject> NewItems { get; set; }

        public int MaxDistance
        { get; set; }

        public IEnumerable<GameObject> AlteredItems
        {
            // Distinct is applied on every read, so each enumeration re-filters the list lazily
            // with the default equality for GameObject.
            get { return NewItems.Distinct(); }
        }

        public void AddItems(GameObject inObj)
        {
            NewItems.AddUnique(inObj, null);
        }
    }
}
