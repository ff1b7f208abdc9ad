using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Match3
{
    /// <summary>
    /// Stores and evaluates the items of the board in a 2D array. It finds the matches of an item, peeks if there is a bonus,
    /// swaps, collapses and shuffles the items.
    /// </summary>
    public class ItemsArray
    {
        private GameObject _backupG1 = null;
        private GameObject _backupG2 = null;

        /// <summary>
        /// The board is 9 rows by 7 columns, indexed [row, column]; every loop bound below (9, 7,
        /// 8, 6) assumes this size.
        /// </summary>
        private GameObject[,] _items = new GameObject[9, 7];
        private List<GameObject> _excludedItems = new List<GameObject>();

        public ItemsArray() { }

        /// <summary>
        /// Gets a specific item based on row and column
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public GameObject this[int row, int column]
        {
            get
            {
                // An out-of-range row or column is caught here, logged as a warning and read as
                // null instead of throwing. The setter does no such check.
                try
                {
                    return _items[row, column];
                }
                catch(System.Exception e)
                {
                    Debug.LogWarning(e);
                    return null;
                }

            }
            set { _items[row, column] = value; }
        }

        /// <summary>
        /// Walks left and then right from inObj along its row. It stops at the first empty cell or
        /// non-matching item. It returns the run only when it holds at least three items, otherwise
        /// an empty sequence. With returnSelf it returns inObj alone with no scan.
        /// </summary>
        private IEnumerable<GameObject> GetHorizontalMatches(GameObject inObj, bool returnSelf = false)
        {
            // A null origin returns null rather than an empty sequence, so a caller that calls
            // ToList on the result will throw.
            if (inObj == null)
                return default(IEnumerable<GameObject>);

            var finalHorizontalMatches = new List<GameObject>() {
                inObj};

            var itemTypeObj = inObj.GetComponent<ItemData>(); //Object type of the first object in the iteration. This will be used for comparison later on.
            var wildCardComparisonList = new List<GameObject>();

            // inObj is added twice here. Distinct below returns it once.
            if (returnSelf)
            {
                finalHorizontalMatches.Add(inObj);
                return finalHorizontalMatches.Distinct();
            }

            //Evaluate left side
            if (itemTypeObj.Column != 0)
            {
                for (int i = itemTypeObj.Column - 1; i >= 0; i--)
                {
                    if(_items[itemTypeObj.Row, i] != null)
                    {
                        //if the item is the same as the origin item, or the items used for evaluation is a wildcard, proceed with adding to the match collection.
                        if (_items[itemTypeObj.Row, i].GetComponent<ItemData>().IsSameType(itemTypeObj) || itemTypeObj.Type == ItemData.ItemType.WildCard || _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                        {
                            // A wildcard origin takes the type of the first neighbour it meets.
                            // From then on the origin compares as that type, so a wildcard can
                            // never join two different colours in one run.
                            if (itemTypeObj.Type == ItemData.ItemType.WildCard)
                            {
                                //if the origin object is a wild card, convert it to the first other object that may match. Also add it to a collection which can be used to revert it.
                                itemTypeObj.Type = _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type;
                                wildCardComparisonList.Add(itemTypeObj.gameObject);
                            }
                            else if (_items[itemTypeObj.Row, i].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                            {
                                //in this scenario the item is the one which is evaluated due to it being an iteration, not the origin item. In this case, it is converted to match the origin item
                                _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type = itemTypeObj.Type;
                                wildCardComparisonList.Add(_items[itemTypeObj.Row, i]);
                            }

                            finalHorizontalMatches.Add(_items[itemTypeObj.Row, i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //Evaluate right side
            if (itemTypeObj.Column != 6)
            {
                for (int i = itemTypeObj.Column + 1; i < 7; i++)
                {
                    if (_items[itemTypeObj.Row, i] != null)
                    {
                        //if the item is the same as the origin item, or the items used for evaluation is a wildcard, proceed with adding to the match collection.
                        if (_items[itemTypeObj.Row, i].GetComponent<ItemData>().IsSameType(itemTypeObj) || itemTypeObj.Type == ItemData.ItemType.WildCard || _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                        {
                            if (itemTypeObj.Type == ItemData.ItemType.WildCard)
                            {
                                //if the origin object is a wild card, convert it to the first other object that may match. Also add it to a collection which can be used to revert it.
                                itemTypeObj.Type = _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type;
                                wildCardComparisonList.Add(itemTypeObj.gameObject);
                            }
                            else if(_items[itemTypeObj.Row, i].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                            {
                                //in this scenario the item is the one which is evaluated due to it being an iteration, not the origin item. In this case, it is converted to match the origin item.
                                _items[itemTypeObj.Row, i].GetComponent<ItemData>().Type = itemTypeObj.Type;
                                wildCardComparisonList.Add(_items[itemTypeObj.Row, i]);
                            }
                            finalHorizontalMatches.Add(_items[itemTypeObj.Row, i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //Check if we have enough items to return
            if (finalHorizontalMatches.Count < 3)
                finalHorizontalMatches.Clear();

            //Set the type of the wildcard objects back to the wildcard
            wildCardComparisonList.ForEach(x => x.GetComponent<ItemData>().Type = ItemData.ItemType.WildCard);
            wildCardComparisonList.Clear();

            // For a run of 3, such as columns 2..4 in one row, the list holds three distinct items
            // and is returned. For a run of 2 it was cleared above.
            return finalHorizontalMatches.Distinct();
        }

        /// <summary>
        /// This is the column version of GetHorizontalMatches. It scans rows above the origin
        /// (lower index), then rows below, with the same wildcard, minimum-of-three and returnSelf
        /// rules.
        /// </summary>
        private IEnumerable<GameObject> GetVerticalMatches(GameObject inObj, bool returnSelf = false)
        {
            if (inObj == null)
                return default(IEnumerable<GameObject>);

            var finalVerticalMatches = new List<GameObject>() { inObj };

            var itemTypeObj = inObj.GetComponent<ItemData>();
            var wildCardComparisonList = new List<GameObject>();

            if(returnSelf)
            {
                finalVerticalMatches.Add(inObj);
                return finalVerticalMatches.Distinct();
            }

            //Evaluate Top Side
            if(itemTypeObj.Row != 0)
            {
                for (int i = itemTypeObj.Row - 1; i >= 0; i--)
                {
                    if(_items[i, itemTypeObj.Column] != null)
                    {
                        //if the item is the same as the origin item, or the items used for evaluation is a wildcard, proceed with adding to the match collection.
                        if(_items[i, itemTypeObj.Column].GetComponent<ItemData>().IsSameType(itemTypeObj) || itemTypeObj.Type == ItemData.ItemType.WildCard || _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                        {
                            if(itemTypeObj.Type == ItemData.ItemType.WildCard)
                            {
                                //if the origin object is a wild card, convert it to the first other object that may match. Also add it to a collection which can be used to revert it.
                                itemTypeObj.Type = _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type;
                                wildCardComparisonList.Add(itemTypeObj.gameObject);
                            }
                            else if(_items[i, itemTypeObj.Column].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                            {
                                //in this scenario the item is the one which is evaluated due to it being an iteration, not the origin item. In this case, it is converted to match the origin item.
                                _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type = itemTypeObj.Type;
                                wildCardComparisonList.Add(_items[i, itemTypeObj.Column]);
                            }

                            finalVerticalMatches.Add(_items[i, itemTypeObj.Column]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //Evaluate Bottom Side
            if(itemTypeObj.Row != 8)
            {
                for(int i = itemTypeObj.Row + 1; i < 9; i++)
                {
                    if(_items[i, itemTypeObj.Column] != null)
                    {
                        //if the item is the same as the origin item, or the items used for evaluation is a wildcard, proceed with adding to the match collection.
                        if (_items[i, itemTypeObj.Column].GetComponent<ItemData>().IsSameType(itemTypeObj) || itemTypeObj.Type == ItemData.ItemType.WildCard || _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                        {
                            if(itemTypeObj.Type == ItemData.ItemType.WildCard)
                            {
                                //if the origin object is a wild card, convert it to the first other object that may match. Also add it to a collection which can be used to revert it.
                                itemTypeObj.Type = _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type;
                                wildCardComparisonList.Add(itemTypeObj.gameObject);
                            }
                            else if(_items[i, itemTypeObj.Column].GetComponent<ItemData>().Type == ItemData.ItemType.WildCard)
                            {
                                //in this scenario the item is the one which is evaluated due to it being an iteration, not the origin item. In this case, it is converted to match the origin item
                                _items[i, itemTypeObj.Column].GetComponent<ItemData>().Type = itemTypeObj.Type;
                                wildCardComparisonList.Add(_items[i, itemTypeObj.Column]);
                            }

                            finalVerticalMatches.Add(_items[i, itemTypeObj.Column]);
                        }else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //Check if we have enough items to return
            if (finalVerticalMatches.Count < 3)
                finalVerticalMatches.Clear();

            //Set the type of the wildcard objects back to the wildcard
            wildCardComparisonList.ForEach(x => x.GetComponent<ItemData>().Type = ItemData.ItemType.WildCard);
            wildCardComparisonList.Clear();

            return finalVerticalMatches.Distinct();
        }

        /// <summary>
        /// Collects one BonusItem for each matched item whose Bonus is not None. It does this only
        /// when there are at least three matches, unless ignoreMinimumMatches is set so a single
        /// swapped item can fire its own bonus.
        /// </summary>
        private IEnumerable<BonusItem> ContainsBonus(IEnumerable<GameObject> matches, bool ignoreMinimumMatches = false)
        {
            var bonusList = new List<BonusItem>();

            var itemTypeObj = matches.ToList();
            if (itemTypeObj.Count >= 3 || ignoreMinimumMatches)
            {
                itemTypeObj.ForEach(item =>
                {
                    var itemData = item.GetComponent<ItemData>();
                    {
                        if (itemData.Bonus != BonusType.None)
                        {
                            bonusList.Add(new BonusItem(itemData.Bonus, itemData));
                        }
                    }
                });
            }
            
            return bonusList;
        }

        /// <summary>
        /// Gets the list of all matches 
        /// </summary>
        /// <returns></returns>
        public PatternMatchesInfo GetMatches(GameObject inObj, bool singleBonusMode = false)
        {
            PatternMatchesInfo patternMatchInfo = new PatternMatchesInfo();
            var finalHorizontalMatch = GetHorizontalMatches(inObj, singleBonusMode).ToList();
            if (finalHorizontalMatch.Any())
            {
               var bonuses = ContainsBonus(finalHorizontalMatch, singleBonusMode).ToList();
                // containsBomb affects a ColorBuster only when a Bomb is listed before it in the
                // same match. The buster then turns the items it hits into bombs.
                bool containsBomb = false;
                bonuses.ForEach(bonus =>
                {
                    switch (bonus.Bonustype)
                    {
                        case BonusType.DestroyWholeRow:
                            finalHorizontalMatch.AddRange(GetEntireRow(bonus.Item).ToList());

                            if (!patternMatchInfo.BonusesContained.ContainsDestroyWholeRow())
                                patternMatchInfo.BonusesContained |= BonusType.DestroyWholeRow;
                            break;
                        case BonusType.DestroyWholeColumn:
                            finalHorizontalMatch.AddRange(GetEntireColumn(bonus.Item).ToList());

                            if (!patternMatchInfo.BonusesContained.ContainsDestroyWholeColumn())
                                patternMatchInfo.BonusesContained |= BonusType.DestroyWholeColumn;
                            break;
                        case BonusType.Bomb:
                            finalHorizontalMatch.AddRange(GetBombAffectedItems(bonus.Item));

                            if (!patternMatchInfo.BonusesContained.ContainsBomb())
                                patternMatchInfo.BonusesContained |= BonusType.Bomb;
                            containsBomb = true;
                            break;
                        case BonusType.ColorBuster:
                            Debug.Log("Case bonustype.colorbuster_horizontal");
                            finalHorizontalMatch.AddRange(GetColorBusterAffectedItems(bonus.Item, containsBomb));

                            if (!patternMatchInfo.BonusesContained.ContainsColorBuster())
                                patternMatchInfo.BonusesContained |= BonusType.ColorBuster;
                            break;
                    }
                });

                patternMatchInfo.AddObjectRange(finalHorizontalMatch);
            }

            var finalVerticalMatch = GetVerticalMatches(inObj, singleBonusMode).ToList();

            if (finalVerticalMatch.Any())
            {
                var bonuses = ContainsBonus(finalVerticalMatch, singleBonusMode).ToList();
                bool containsBomb = false;
                bonuses.ForEach(bonus =>
                {
                    switch (bonus.Bonustype)
                    {
                        case BonusType.DestroyWholeRow:
                            finalVerticalMatch.AddRange(GetEntireRow(bonus.Item).ToList());

                            if (!patternMatchInfo.BonusesContained.ContainsDestroyWholeRow())
                                patternMatchInfo.BonusesContained |= BonusType.DestroyWholeRow;
                            break;
                        case BonusType.DestroyWholeColumn:
                            finalVerticalMatch.AddRange(GetEntireColumn(bonus.Item).ToList());

                            if (!patternMatchInfo.BonusesContained.ContainsDestroyWholeColumn())
                                patternMatchInfo.BonusesContained |= BonusType.DestroyWholeColumn;
                            break;
                        case BonusType.Bomb:
                            finalVerticalMatch.AddRange(GetBombAffectedItems(bonus.Item));

                            if (!patternMatchInfo.BonusesContained.ContainsBomb())
                                patternMatchInfo.BonusesContained |= BonusType.Bomb;
                            containsBomb = true;
                            break;
                        case BonusType.ColorBuster:
                            Debug.Log("Case bonustype.colorbuster_vertical");
                            finalVerticalMatch.AddRange(GetColorBusterAffectedItems(bonus.Item, containsBomb));

                            if (!patternMatchInfo.BonusesContained.ContainsColorBuster())
                                patternMatchInfo.BonusesContained |= BonusType.ColorBuster;
                            break;
                    }
                });

                patternMatchInfo.AddObjectRange(finalVerticalMatch);
            }

            // The exclusion list stops chain reactions from firing the same bonus item twice. It
            // is cleared only after both directions are done, so one call to GetMatches shares it
            // across both.
            _excludedItems.Clear();

            return patternMatchInfo;
        }

        /// <summary>
        /// Gets the list of all matches from a collection of objects
        /// </summary>
        /// <returns></returns>
        public IEnumerable<GameObject> GetMatches(IEnumerable<GameObject> inObjs)
        {
            var finalMatchList = new List<GameObject>();

            foreach(GameObject obj in inObjs)
            {
                finalMatchList.AddRange(GetMatches(obj).MatchedItems);
            }

            return finalMatchList.Distinct();
        }      

        /// <summary>
        /// Returns a list of rows where there is an empty item. 
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public IEnumerable<ItemInfo> GetEmptyItemsOnColumn(int column)
        {
            var itemInfo = new List<ItemInfo>();
            for (int i = 0; i < 9; i++)
            {
                if (_items[i, column] == null && LevelManager.Instance.BoardInfo[i, column].Type != CellData.CellType.Locked)
                {
                    itemInfo.Add(new ItemInfo()
                    {
                        Row = i,
                        Column = column
                    });
                }
            }
            return itemInfo;
        }

        /// <summary>
        /// Gets the items affected by a bomb item
        /// </summary>
        /// <param name="bombItem">Bomb Item which triggered this method</param>
        private List<GameObject> GetBombAffectedItems(ItemData bombItem)
        {
            var affectedItems = new List<GameObject>();

            var startRow = bombItem.Row - 1;
            var startColumn = bombItem.Column - 1;

            var stepping = 3;

            for (var r = startRow; r < startRow + stepping; r++)
            {
                if (r >= 0 && r < 9)
                {
                    for (var c = startColumn; c < startColumn + stepping; c++)
                    {
                        if (c >= 0 && c < 7)
                        {
                            if (_items[r, c] != null)
                            {
                                _items[r, c].GetComponent<ItemData>().EffectedBy = bombItem.Bonus;
                                affectedItems.Add(_items[r, c]);
                            }

                        }
                    }
                }
            }

            // Other bonuses inside the blast set off in turn. Union keeps each GameObject once.
            affectedItems = affectedItems.Union(LoopAndAddBonunes(affectedItems, bombItem.gameObject)).ToList();

            LevelManager.Instance.ShakeCamera();
            Debug.Log("Bomb encountered: " + bombItem.Type + ", affected count: " + affectedItems.Count);
            return affectedItems;
        }

        /// <summary>
        /// Hits every item on the board whose type equals the buster's own type.
        /// </summary>
        private List<GameObject> GetColorBusterAffectedItems(ItemData busterItem, bool containsBomb = false)
        {
            //Extract all GameObjects within 2d gameobject array
            var affectedItems = _items.Cast<GameObject>().Where(item => (item && item.GetComponent<ItemData>().Type.Equals(busterItem.Type))).ToList();
            affectedItems.ForEach(item =>
            {
                var itemData = item.GetComponent<ItemData>();
                itemData.EffectedBy = busterItem.Bonus;
                if (containsBomb && itemData != busterItem)
                    itemData.Bonus = BonusType.Bomb;
            });

            LevelManager.Instance.ColorBusterConnect(busterItem.gameObject, affectedItems);
        
            affectedItems = affectedItems.Union(LoopAndAddBonunes(affectedItems, busterItem.gameObject)).ToList();

            Debug.Log("Color Buster encountered: " + busterItem.Type + ", affected items: " + affectedItems.Count);
            return affectedItems;
        }

        private IEnumerable<GameObject> GetEntireRow(ItemData horizontalSwipe)
        {
            var affectedItems = new List<GameObject>();
            var targetRow = horizontalSwipe.Row;

            for (int c = 0; c < 7; c++)
            {
                if (_items[targetRow, c] != null)
                {
                    _items[targetRow, c].GetComponent<ItemData>().EffectedBy = horizontalSwipe.Bonus;
                    affectedItems.Add(_items[targetRow, c]);
                }
            }

            LevelManager.Instance.SwipeEffect(horizontalSwipe.gameObject, BonusType.DestroyWholeRow);

            affectedItems = affectedItems.Union(LoopAndAddBonunes(affectedItems, horizontalSwipe.gameObject)).ToList();
            Debug.Log("Horizontal swipe encountered: " + horizontalSwipe.Type + ", affected items: " + affectedItems.Count);

            return affectedItems;
        }

        private IEnumerable<GameObject> GetEntireColumn(ItemData verticalSwipe)
        {
            var affectedItems = new List<GameObject>();
            var targetColumn = verticalSwipe.Column;

            for (int r = 0; r < 9; r++)
            {
                if (_items[r, targetColumn] != null)
                {
                    _items[r, targetColumn].GetComponent<ItemData>().EffectedBy = verticalSwipe.Bonus;
                    affectedItems.Add(_items[r, targetColumn]);
                }
            }

            LevelManager.Instance.SwipeEffect(verticalSwipe.gameObject, BonusType.DestroyWholeColumn);

            affectedItems = affectedItems.Union(LoopAndAddBonunes(affectedItems, verticalSwipe.gameObject)).ToList();
            Debug.Log("Vertical swipe encountered: " + verticalSwipe.Type + ", affected items: " + affectedItems.Count);

            return affectedItems;
        }

        private List<GameObject> LoopAndAddBonunes(List<GameObject> items, GameObject excluded)
        {
            List<GameObject> finalAffectedItems = new List<GameObject>();

            if (excluded != null)
                _excludedItems.AddUnique(excluded);

            // This is the same list object as items, not a copy, so RemoveAll also drops excluded
            // items from the caller's affectedItems before the Union.
            var filteredList = items;
            filteredList.RemoveAll(x => _excludedItems.Find(y => y.Equals(x)));

            foreach (GameObject item in filteredList)
            {
                var itemData = item.GetComponent<ItemData>();

                switch (itemData.Bonus)
                {
                    case BonusType.DestroyWholeRow:
                        finalAffectedItems.AddRange(GetEntireRow(itemData).ToList());
                        break;
                    case BonusType.DestroyWholeColumn:
                        finalAffectedItems.AddRange(GetEntireColumn(itemData).ToList());
                        break;
                    case BonusType.Bomb:
                        finalAffectedItems.AddRange(GetBombAffectedItems(itemData));
                        break;
                    case BonusType.ColorBuster:
                        Debug.Log("Case bonustype.colorbuster_founbonuses");
                        finalAffectedItems.AddRange(GetColorBusterAffectedItems(itemData));
                        break;
                    default:
                        break;
                }
            }

            return finalAffectedItems;
        }

        /// <summary>
        /// Swaps two items in the array
        /// </summary>
        public void Swap(GameObject g1, GameObject g2)
        {
            //Keep this so that we can undo the swap when triggered by Undo UI button
            _backupG1 = g1;
            _backupG2 = g2;

            ItemData g1Data = g1.GetComponent<ItemData>();
            ItemData g2Data = g2.GetComponent<ItemData>();

            var r1 = g1Data.Row;
            var c1 = g1Data.Column;
            var r2 = g2Data.Row;
            var c2 = g2Data.Column;

            GameObject temp = _items[r1, c1];
            _items[r1, c1] = _items[r2, c2];
            _items[r2, c2] = temp;

            LevelManager.Swap(g1Data, g2Data);
        }

        /// <summary>
        /// Undoes a swap in the array using the global _backupG1 and _backupG2 out variables
        /// </summary>
        public void UndoSwap()
        {
            if (_backupG1 != null && _backupG2 != null)
                Swap(_backupG1, _backupG2);
            else
                Debug.LogWarning("Backup is null");
        }

        /// <summary>
        /// Removes a specific item and sets it to null
        /// </summary>
        /// <param name="inObj"></param>
        public void Remove(GameObject inObj)
        {
            ItemData itemData = inObj.GetComponent<ItemData>();
            _items[itemData.Row, itemData.Column] = null;
        }

        /// <summary>
        /// Collapses all the items down
        /// </summary>
        public AlteredItemsInfo Collapse(IEnumerable<int> columns)
        {
            var alteredItems = new AlteredItemsInfo();

            foreach (int c in columns)
            {
                for (int r = 0; r < 8; r++)
                {
                    if (_items[r, c] == null && LevelManager.Instance.BoardInfo[r, c].Type != CellData.CellType.Locked)
                    {
                        for (int p = r + 1; p < 9; p++)
                        {
                            // This tests the layout type at the target row r, not at the source
                            // row p.
                            if (_items[p, c] != null && LevelManager.Instance.BoardInfo[r, c].Type != CellData.CellType.Locked)
                            {
                                _items[r, c] = _items[p, c];

                                _items[p, c] = null;

                                //This distance wil later be used for animations, so that they can move extra down and back up for a bouncing effect
                                if (p - r > alteredItems.MaxDistance)
                                    alteredItems.MaxDistance = p - r;

                                // The item's Row and Column must be rewritten after a move,
                                // because matching and Remove index the array through them.
                                _items[r, c].GetComponent<ItemData>().Row = r;
                                _items[r, c].GetComponent<ItemData>().Column = c;
                                _items[r, c].GetComponent<ItemData>().UpdateName();

                                alteredItems.AddItems(_items[r, c]);
                                
                                break;
                            }
                        }
                    }
                }
            }

            return alteredItems;
        }

        /// <summary>
        /// Returns a shuffled _array 2D array. 
        /// </summary>
        /// <returns></returns>
        public GameObject[,] GetShuffledItems()
        {
            // Clone is a shallow copy. The GameObjects are shared and only the cell layout of the
            // copy is shuffled; the copy is not written back to _items.
            var itemClone = _items.Clone() as GameObject[,];

            itemClone.Shuffle();
            return itemClone;
        }

        public GameObject[,] GetItems()
        {
            var itemClone = _items.Clone() as GameObject[,];

            return itemClone;
        }

        public GameObject GetRandomItem()
        {
            // The chosen cell may be empty, so the result can be null.
            return _items[Random.Range(0, 9), Random.Range(0, 7)];
        }
    }
}
