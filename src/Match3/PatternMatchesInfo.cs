using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Match3
{
    /// <summary>
    /// This class contains information about a specific match, such as if it contains bonus, the type of bonus contained, 
    /// the list of matched items and the type of said items etc.
    /// </summary>
    public class PatternMatchesInfo
    {
        private List<GameObject> _matchedItems;
        private ItemData.ItemType _type;

        public PatternMatchesInfo()
        {
            _matchedItems = new List<GameObject>();
            BonusesContained = BonusType.None;
        }

        public BonusType BonusesContained {get; set;}
        public List<GameObject> MatchedItems
        {
            // Each read builds a new de-duplicated copy, so adding to the returned list does not
            // change this object.
            get {return _matchedItems.Distinct().ToList(); }           
        }
        public ItemData.ItemType Type
        {
            // The type of the first matched item. It is None when nothing matched, because First
            // throws on an empty list.
            get
            {
                try
                {
                    return _matchedItems.First().GetComponent<ItemData>().Type;
                }
                catch (System.Exception)
                {
                    return ItemData.ItemType.None;
                }
            }
        }

        public void AddObject(GameObject inObj)
        {
            _matchedItems.AddUnique(inObj);
        }

        public void AddObjectRange(IEnumerable<GameObject> inObjs)
        {
            inObjs.ForEach(AddObject);
        }
    }
}
