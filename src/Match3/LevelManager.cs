/*
 * Runs a match-3 board of 9 rows by 7 columns. It builds the cells and pieces for each level from
 * the session config, turns mouse drags into swaps, and resolves matches and cascades. It also
 * moves on to the next level once no obstacles remain. GameManager events drive the lifecycle:
 * config download calls Initialize, game start calls LoadLevelData, and LoadLevelData rebuilds
 * Items and BoardInfo, places obstacles and starts the hint coroutine. Update steps GameManager's
 * CurrentGameState from None to SelectionStarted to Animating, and FindMatches swaps two
 * neighbours before RemoveAndCollapse removes, refills and repeats while new matches appear. The
 * hint coroutines, Items, BoardInfo and _readyToSpawnSwipe are shared across these paths, and the
 * hint coroutines are stopped before the board is rearranged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DigitalRuby.LightningBolt;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3
{
    public class LevelManager : GenericManager<LevelManager>
    {
        #region EVENTS

        /// <summary>
        /// Raised by LoadLevelData with the level's collection entry, after the board has been
        /// rebuilt.
        /// </summary>
        public static Action<Match3LevelCollectionEntry> OnLevelInfoLoaded;
        /// <summary>
        /// Receives whatever GameManager.UpdateObstacleCount returns, both when a level loads and
        /// each time an obstacle is destroyed.
        /// </summary>
        public static Action<int> OnUpdateObstacleCount;
        public static Action StartLevelMessageEvent;

        #endregion

        #region VARIABLES

        [Header("Session Configs")]
        public Match3SessionInfo SessionConfig;

        [Header("Level Configs and Prefabs")]
        public GameObject ItemContainer;

        public GameObject BoardContainer;
        /// <summary>
        /// World position of the piece at row 0, column 0; every piece, cell and spawn point is
        /// placed at BottomRight + (column * Space.x, row * Space.y).
        /// </summary>
        public Vector2 BottomRight = new Vector2(-2.37f, -4.27f);
        public Vector2 ItemSize = new Vector2(0.7f, 0.7f);
        /// <summary>
        /// Distance between neighbouring grid positions. With the defaults, row 2 column 3 lands at
        /// (-2.37 + 0.3, -4.27 + 0.2) = (-2.07, -4.07).
        /// </summary>
        public Vector2 Space = new Vector2(0.1f, 0.1f);

        /// <summary>
        /// Always re-reads Camera.main rather than caching it.
        /// </summary>
        public Camera GameCamera
        {
            get { return Camera.main; }
        }

        public ItemsArray Items;
        public BoardInfo BoardInfo;
        public GameObject CellPrefab;
        public Vector2 CellSize = new Vector2(0.7f, 0.7f);
        /// <summary>
        /// The piece under the pointer when a drag starts; FindMatches swaps it with the piece
        /// under the pointer later in the drag.
        /// </summary>
        private GameObject _hitObj;
        /// <summary>
        /// One refill origin per column, set one row above the top row (row 9) so new pieces drop
        /// into the board.
        /// </summary>
        private Vector2[] _spawnPositions;
        public GameObject[] ItemPrefabs;
        public GameObject[] BombPrefabs;
        public GameObject[] ColorBusterPrefabs;
        public GameObject[] VerticalSwipePrefabs;
        public GameObject[] HorizontalSwipePrefabs;
        [Header("Effects")]
        public GameObject[] ExplosionParticlePrefabs;

        public GameObject LightningPrefab;
        public GameObject SwipeEffectPrefab;

        /// <summary>
        /// Kept so StopCheckForPotentialMatches can stop the running hint check before the board is
        /// rearranged.
        /// </summary>
        private IEnumerator _checkPotentialMatchesCoroutine;
        private IEnumerator _animatePtentialMatchesCoroutine;
        /// <summary>
        /// Pieces currently being hinted; their alpha is restored to 1 when the hint is stopped.
        /// </summary>
        private List<GameObject> _potentialMatches;

        public Vector3 DefaultCameraPosition;

        [Header("For Current Level")] public int CurrentLevel;
        public int[,] CurrentBoardLayout;
        public int ItemKindsToSpawn;
        public int ObstacleSingle;
        public int ObstacleDouble;
        public int CurrentVerticalBonusCount;
        public int CurrentHorizontalBonusCount;

        //Use this instead of getting random from item array
        private List<GameObject> _currentItemCache;

        #endregion
        #region MONO

        /// <summary>
        /// Subscriptions are paired with the removals in OnDisable so a disabled manager stops
        /// reacting to game events.
        /// </summary>
        private void OnEnable()
        {
            GameManager.OnConfigDownloaded += Initialize;
            GameManager.OnGameStart += LoadStartingLevel;
            GameManager.OnDestroyObstacle += OnObstacleDestroyed;
            GameManager.OnLevelComplete += OnLevelCompleted;
            GameManager.OnGameOver += OnGameOver;
        }

        private void OnDisable()
        {
            GameManager.OnConfigDownloaded -= Initialize;
            GameManager.OnGameStart -= LoadStartingLevel;
            GameManager.OnDestroyObstacle -= OnObstacleDestroyed;
            GameManager.OnLevelComplete -= OnLevelCompleted;
            GameManager.OnGameOver -= OnGameOver;
        }

        #endregion

        #region LEVEL LOAD

        /// <summary>
        /// Hides the board until a level is loaded and stores the camera's resting position, which
        /// ShakeCamera returns to after each shake.
        /// </summary>
        private void Initialize()
        {
            SetVisibleBoard(false);

            //Save Default camera position
            DefaultCameraPosition = GameCamera.transform.localPosition;
            // LoadLevelData and LevelCompleted read level data from this config.
            SessionConfig = GenericSingleton<GameManager>.Instance.SessionConfig;
        }

        /// <summary>
        /// Copies one level entry into the current-level fields, then rebuilds the board.
        /// GenerateItemCacheFromConfig must run before InitializeItemAndSpawnPositions, because the
        /// latter draws every piece from _currentItemCache. The obstacle count is also reported to
        /// GameManager first, because InitializeObstacleData reads TotalObstacleThisLevel.
        /// </summary>
        public void LoadLevelData(int level)
        {
            CurrentLevel = level;
            ItemKindsToSpawn = SessionConfig.LevelCollection[level].ItemKindsToSpawn;
            ObstacleSingle = SessionConfig.LevelCollection[level].ObstacleSingle;
            ObstacleDouble = SessionConfig.LevelCollection[level].ObstacleDouble;
            CurrentVerticalBonusCount = SessionConfig.LevelCollection[level].VerticalBonus;
            CurrentHorizontalBonusCount = SessionConfig.LevelCollection[level].HorizontalBonus;
            CurrentBoardLayout = SessionConfig.LevelCollection[level].BoardLayout;
            // The true flag and the summed single and double obstacle counts go to GameManager,
            // and its return value is broadcast to listeners.
            OnUpdateObstacleCount.SafeInvoke(GenericSingleton<GameManager>.Instance.UpdateObstacleCount(ObstacleSingle + ObstacleDouble, true));
            //Generate item cache
            GenerateItemCacheFromConfig(ItemKindsToSpawn);
            //Call Initialize
            InitializeItemAndSpawnPositions();

            // The timer is paused and the board hidden while the level is reset; InitialMessage
            // reverses both.
            GenericSingleton<GameManager>.Instance.ShouldPauseTimer = true;
            SetVisibleBoard(false);

            // Clears the selection from the previous level so no stale piece can be swapped.
            _hitObj = null;
            GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.None;
            OnLevelInfoLoaded.SafeInvoke(SessionConfig.LevelCollection[level]);
            StartCoroutine(InitialMessage());
        }

        /// <summary>
        /// Called on game start; begins from the config's StartLevel.
        /// </summary>
        private void LoadStartingLevel()
        {
            LoadLevelData(SessionConfig.StartLevel);
        }

        /// <summary>
        /// Shows the board and resumes the timer in the same frame it starts, since it yields
        /// nothing before finishing.
        /// </summary>
        private IEnumerator InitialMessage()
        {
            SetVisibleBoard(true);
            GenericSingleton<GameManager>.Instance.ShouldPauseTimer = false;
            yield break;
        }

        #endregion

        #region LEVEL INITIALIZATION

        /// <summary>
        /// This function is used to instantiate a new item and assign it to the indicated row and column
        /// </summary>
        private void InstantiateAndPlaceNewItem(int row, int column, GameObject newItem)
        {
            // The piece is placed at its grid position immediately, with no drop animation.
            var item = Instantiate(newItem,
                BottomRight + new Vector2(column * Space.x, row * Space.y), newItem.transform.rotation);
            if (ItemContainer)
            {
                item.transform.SetParent(ItemContainer.transform);
            }

            item.transform.DOScale(ItemSize, 0f);
            // Copies the prefab's type and bonus onto the new instance along with its grid
            // coordinates.
            item.GetComponent<ItemData>().Assign(row, column, newItem.GetComponent<ItemData>().Type,
                newItem.GetComponent<ItemData>().Bonus);
            // Registering the piece in Items is what makes it visible to matching, collapsing and
            // shuffling.
            Items[row, column] = item;
        }

        /// <summary>
        /// Fills one spawn point per column at row 9. It then starts the first hint check, so it
        /// has to run after the board is fully populated.
        /// </summary>
        private void SetupSpawnPositions()
        {
            for (var i = 0; i < 7; i++)
            {
                _spawnPositions[i] = BottomRight + new Vector2(i * Space.x, 9 * Space.y);
            }

            StartCheckForPotentialMatches();
        }

        /// <summary>
        /// Walks all 63 slots of the 9 by 7 grid, including slots left empty by locked cells.
        /// </summary>
        void DestroyAllItems()
        {
            for (int row = 0; row < 9; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    Destroy(Items[row, col]);
                }
            }
        }

        void DestroyAllCells()
        {
            for (int row = 0; row < 9; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    Destroy(BoardInfo[row, col].gameObject);
                }
            }
        }

        /// <summary>
        /// Creates the background tile for one grid position and registers its CellData in
        /// BoardInfo. A layout value of 0 is assigned as enum value 0, and any other value becomes
        /// a Normal cell.
        /// </summary>
        private void CreateBoardTiles(int row, int column)
        {
            var cell = Instantiate(CellPrefab,
                BottomRight + new Vector2(column * Space.x, row * Space.y), Quaternion.identity);
            if (BoardContainer)
            {
                cell.transform.SetParent(BoardContainer.transform);
            }

            cell.transform.DOScale(CellSize, 0f);
            var cellDat = cell.GetComponent<CellData>();
            cellDat.Assign(row,column, CurrentBoardLayout[row, column]==0?0:CellData.CellType.Normal);
            BoardInfo[row, column] = cellDat;
        }

        /// <summary>
        /// Picks TotalObstacleThisLevel random normal cells. The first ObstacleSingle of them
        /// become BreakableType1 and the rest BreakableType2; for example, 3 singles out of 5
        /// obstacles gives three type 1 cells and two type 2 cells.
        /// </summary>
        private void InitializeObstacleData()
        {
            int breakableTypeOne = ObstacleSingle;

            var obstacles = BoardInfo.NormalCells.PickRandom(
                GenericSingleton<GameManager>.Instance.TotalObstacleThisLevel);

            foreach (var cellData in obstacles)
            {
                if (breakableTypeOne > 0)
                {
                    cellData.AssignType(CellData.CellType.BreakableType1);
                    breakableTypeOne--;
                }
                else
                {
                    cellData.AssignType(CellData.CellType.BreakableType2);
                }
            }
        }

        /// <summary>
        /// Public entry that runs the shuffle as a coroutine so it can wait for the toast.
        /// </summary>
        public void ShuffleItems()
        {
            StartCoroutine(InternalShuffleItems());
        }

        /// <summary>
        /// Rearranges the existing pieces without creating or destroying any. Only slots that held
        /// a piece in the snapshot are refilled, so empty slots stay empty. The shuffled list has
        /// nulls removed, so its length matches the occupied-slot count used by count.
        /// </summary>
        private IEnumerator InternalShuffleItems()
        {
            UIToastNotification.Instance.TriggerToast("Shuffling Items...", 1f);
            yield return new WaitForSeconds(1f);
            var itemsBuffer = Items.GetItems();
            var shuffledItems = Items.GetShuffledItems().Cast<GameObject>().Where(x => x != null).ToList();
            // Hinting is stopped before pieces move, so no hint animation runs on pieces that are
            // being relocated.
            StopCheckForPotentialMatches();
            var count = 0;
            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 7; j++)
                {
                    if (itemsBuffer[i, j] == null) continue;
                    // Moves the GameObject and rewrites its ItemData row and column so both agree
                    // with the new Items slot.
                    shuffledItems[count].transform.position =
                        BottomRight + new Vector2(j * Space.x, i * Space.y);
                    shuffledItems[count].GetComponent<ItemData>().Assign(i, j,
                        shuffledItems[count].GetComponent<ItemData>().Type,
                        shuffledItems[count].GetComponent<ItemData>().Bonus);
                    Items[i, j] = shuffledItems[count];
                    count++;
                }
            }

            // A shuffle can form matches; they are cleared like a player move but with no bonus,
            // and the cascade runs until no matches remain.
            var matchedItemsAfterShuffle = Items.GetMatches(shuffledItems).Distinct().ToList();
            yield return StartCoroutine(RemoveAndCollapse(matchedItemsAfterShuffle, false,null,false));
            StartCheckForPotentialMatches();
            // Matches cleared by the shuffle can damage obstacle cells, so completion is checked
            // here as well as after player moves.
            if (CheckForAllObstacleCleared())
            {
                GenericSingleton<GameManager>.Instance.LevelCompleted();
            }
        }

        /// <summary>
        /// Tears down the previous board and builds a new 9 by 7 board of cells and pieces. Pieces
        /// come from the cache in initialising mode, so no swipe bonuses appear at level start and
        /// the bonus counts stay untouched. Each new piece is re-rolled while it would complete a
        /// run of three with the two pieces to its left, then with the two below it.
        /// </summary>
        public void InitializeItemAndSpawnPositions()
        {
            StopCheckForPotentialMatches();
            if (Items != null)
            {
                DestroyAllItems();
            }

            if (BoardInfo != null)
            {
                DestroyAllCells();
            }

            Items = new ItemsArray();
            BoardInfo = new BoardInfo();

            // Spawn positions are recreated here and filled later by SetupSpawnPositions.
            _spawnPositions = new Vector2[7];
            for (var row = 0; row < 9; row++)
            {
                for (var col = 0; col < 7; col++)
                {
                    CreateBoardTiles(row, col);
                    // Locked cells get a tile but no piece, so Items stays null there.
                    if (BoardInfo.Cells[row, col].Type == CellData.CellType.Locked)
                    {
                        continue;
                    }
                    var newItem = GetItemFromGeneratedCache(true);
                    // Both neighbours must exist and share the candidate's type to force a
                    // re-roll; a null slot from a locked cell breaks the run.
                    while (col >= 2 && Items[row,col-1] && Items[row,col-1].GetComponent<ItemData>().IsSameType(newItem.GetComponent<ItemData>())
                                    && Items[row,col-2] && Items[row,col-2].GetComponent<ItemData>().IsSameType(newItem.GetComponent<ItemData>()))
                    {
                        newItem = GetItemFromGeneratedCache(true);
                    }

                    while (row >= 2 && Items[row-1,col] && Items[row-1,col].GetComponent<ItemData>().IsSameType(newItem.GetComponent<ItemData>())
                           && Items[row-2,col] && Items[row-2,col].GetComponent<ItemData>().IsSameType(newItem.GetComponent<ItemData>()))
                    {
                        newItem = GetItemFromGeneratedCache(true);
                    }

                    InstantiateAndPlaceNewItem(row, col, newItem);
                }
            }

            // Obstacles are assigned after all cells exist, since they are picked from
            // BoardInfo.NormalCells.
            InitializeObstacleData();
            SetupSpawnPositions();
        }

        #endregion

        #region LEVEL MECHANICS

        /// <summary>
        /// Puts the first piece on top of the second while they slide past each other. Nothing
        /// changes when the first already has the higher sorting order.
        /// </summary>
        private void FixSortingLayer(GameObject hitGo, GameObject hitGo2)
        {
            var sp1 = hitGo.GetComponent<SpriteRenderer>();
            var sp2 = hitGo2.GetComponent<SpriteRenderer>();
            if (sp1.sortingOrder > sp2.sortingOrder) return;
            sp1.sortingOrder = 1;
            sp2.sortingOrder = 0;
        }

        /// <summary>
        /// Hint loop. It ends at once unless the game state is None, then waits 3 seconds. If any
        /// move can make a match, it restarts the hint animation every 2 seconds until
        /// StopCheckForPotentialMatches stops it. If no move exists, it shuffles the board instead.
        /// </summary>
        private IEnumerator CheckPotentialMatches()
        {
            if (GenericSingleton<GameManager>.Instance.CurrentGameState != GameplayState.None)
            {
                yield break;
            }

            yield return new WaitForSeconds(3f);

            _potentialMatches = Match3Utilities.GetPotentialMatches(Items);
            if (_potentialMatches != null && _potentialMatches.Any())
            {
                while (true)
                {
                    _animatePtentialMatchesCoroutine = Match3Utilities.AnimatePotentialMatches(_potentialMatches);
                    StartCoroutine(_animatePtentialMatchesCoroutine);
                    yield return new WaitForSeconds(2f);
                }
            }
            else
            {
                yield return StartCoroutine(InternalShuffleItems());
            }
        }

        /// <summary>
        /// Undoes the fading done by the hint animation by setting each hinted piece's alpha back
        /// to 1.
        /// </summary>
        private void ResetOpacityOnPotentialMatches()
        {
            if (_potentialMatches != null)
            {
                foreach (var item in _potentialMatches)
                {
                    if (item == null)
                        break;
                    var color = item.GetComponent<SpriteRenderer>().color;
                    color.a = 1f;
                    item.GetComponent<SpriteRenderer>().color = color;
                }
            }
        }

        /// <summary>
        /// Stops any running check first, so at most one hint loop tracked by
        /// _checkPotentialMatchesCoroutine runs at a time.
        /// </summary>
        private void StartCheckForPotentialMatches()
        {
            StopCheckForPotentialMatches();
            _checkPotentialMatchesCoroutine = CheckPotentialMatches();
            StartCoroutine(_checkPotentialMatchesCoroutine);
        }

        /// <summary>
        /// Stops both the hint animation and the outer check, then restores piece opacity so no
        /// piece stays faded after a move.
        /// </summary>
        private void StopCheckForPotentialMatches()
        {
            if (_animatePtentialMatchesCoroutine != null)
            {
                StopCoroutine(_animatePtentialMatchesCoroutine);
            }

            if (_checkPotentialMatchesCoroutine != null)
            {
                StopCoroutine(_checkPotentialMatchesCoroutine);
            }

            ResetOpacityOnPotentialMatches();
        }

        private GameObject GetRandomExplosion()
        {
            return ExplosionParticlePrefabs[Random.Range(0, ExplosionParticlePrefabs.Length)];
        }

        /// <summary>
        /// Maps a match size to a bonus prefab of the same item type. Exactly 4 gives a bomb, 5 or
        /// more gives a color buster, and any other size (or a type with no prefab) returns null.
        /// For example, matchCount 6 searches ColorBusterPrefabs.
        /// </summary>
        private GameObject GetBonusItemFromType(ItemData.ItemType itemType, int matchCount = 0)
        {
            switch (matchCount)
            {
                case 4:

                    foreach (var itemBomb in BombPrefabs)
                    {
                        if (itemBomb.GetComponent<ItemData>().Type == itemType)
                        {
                            return itemBomb;
                        }
                    }

                    break;

                default:
                    if (matchCount >= 5)
                    {
                        foreach (var itemBomb in ColorBusterPrefabs)
                        {
                            if (itemBomb.GetComponent<ItemData>().Type == itemType)
                            {
                                return itemBomb;
                            }
                        }
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Only the first itemsKindPresent prefabs of the chosen array are candidates. With 4 kinds
        /// in play, the fifth and later prefabs are never picked. A bonus type without a case
        /// returns null.
        /// </summary>
        private GameObject GetRandomBonusItemByBonusType(BonusType bonusType, int itemsKindPresent)
        {
            GameObject bonusObject = null;

            switch (bonusType)
            {
                case BonusType.DestroyWholeRow:
                    bonusObject = HorizontalSwipePrefabs.Take(itemsKindPresent).ToList().PickRandom();
                    break;
                case BonusType.DestroyWholeColumn:
                    bonusObject = VerticalSwipePrefabs.Take(itemsKindPresent).ToList().PickRandom();
                    break;
                case BonusType.Bomb:
                    bonusObject = BombPrefabs.Take(itemsKindPresent).ToList().PickRandom();
                    break;
                case BonusType.ColorBuster:
                    bonusObject = ColorBusterPrefabs.Take(itemsKindPresent).ToList().PickRandom();
                    break;
            }

            return bonusObject;
        }

        /// <summary>
        /// The explosion copy is destroyed after 0.3 seconds, independently of the removed piece.
        /// </summary>
        private void RemoveFromScene(GameObject item, GameObject explosion)
        {
            if (explosion != null)
            {
                var explosionCache = Instantiate(explosion, item.transform.position, Quaternion.identity);
                Destroy(explosionCache, 0.3f);
            }

            Destroy(item);
        }

        /// <summary>
        /// Tweens every moved piece to the grid position its ItemData now holds. All pieces share
        /// one duration of 0.05 seconds per row of distance, so the longest drop sets the pace; a
        /// distance of 3 gives 0.15 seconds.
        /// </summary>
        private Tween MoveAndAnimate(IEnumerable<GameObject> movedGameObjects, int distance)
        {
            var seq = DOTween.Sequence();
            foreach (var item in movedGameObjects)
            {
                seq.Join(item.transform.DOMove(
                    BottomRight + new Vector2(item.GetComponent<ItemData>().Column * Space.x,
                        item.GetComponent<ItemData>().Row * Space.y), 0.05f * distance));
            }

            seq.Play();
            return seq;
        }

        /// <summary>
        /// Fills every empty slot in the given columns with a new piece. Each piece starts at its
        /// column's spawn point, scales up from zero, and is registered in Items at its final slot
        /// before any movement. MaxDistance records the longest fall, 9 minus the target row;
        /// filling row 6 gives 3.
        /// </summary>
        private AlteredItemsInfo CreateNewItemInSpecificColumns(IEnumerable<int> columnsWithMissingItem)
        {
            var alteredItemsInfo = new AlteredItemsInfo();
            foreach (var col in columnsWithMissingItem)
            {
                var itemsInfo = Items.GetEmptyItemsOnColumn(col);
                foreach (var emptyItem in itemsInfo)
                {
                    // Without the initialising flag, so refills may turn out to be swipe bonuses
                    // while the bonus counts allow.
                    var newItem = GetItemFromGeneratedCache();
                    var item = Instantiate(newItem, _spawnPositions[col], newItem.transform.rotation);
                    item.transform.DOScale(0, 0);
                    item.transform.DOScale(ItemSize, 0.5f);
                    if (ItemContainer)
                    {
                        item.transform.SetParent(ItemContainer.transform);
                    }

                    item.GetComponent<ItemData>().Assign(emptyItem.Row, emptyItem.Column,
                        newItem.GetComponent<ItemData>().Type,
                        newItem.GetComponent<ItemData>().Bonus);
                    if (9 - emptyItem.Row > alteredItemsInfo.MaxDistance)
                    {
                        alteredItemsInfo.MaxDistance = 9 - emptyItem.Row;
                    }

                    Items[emptyItem.Row, emptyItem.Column] = item;
                    alteredItemsInfo.AddItems(item);
                }
            }

            return alteredItemsInfo;
        }

        /// <summary>
        /// Places a bonus piece at the slot of the piece that triggered it, replacing that slot in
        /// Items. The bonus keeps the original item type, while its Bonus comes from the prefab.
        /// </summary>
        private ItemData CreateBonus(ItemData hitGoCache, int matchCount)
        {
            var bonusPref = GetBonusItemFromType(hitGoCache.Type, matchCount);
            // bonusPref is null when GetBonusItemFromType finds no prefab for this type and count.
            var createdBonus = Instantiate(bonusPref,
                new Vector2(hitGoCache.Column * Space.x + BottomRight.x, hitGoCache.Row * Space.y + BottomRight.y),
                bonusPref.transform.rotation);
            createdBonus.transform.DOScale(ItemSize, 0);
            // Sets the base scale, then plays a punch on top of it as the bonus appears.
            createdBonus.transform.DOPunchScale(ItemSize * 1.2f, 0.3f, 10, 1);
            if (ItemContainer)
            {
                createdBonus.transform.SetParent(ItemContainer.transform);
            }

            Items[hitGoCache.Row, hitGoCache.Column] = createdBonus;
            var bonusItemData = createdBonus.GetComponent<ItemData>();
            Debug.Log($"Bonus Spawned: {createdBonus.name}, Type: {bonusItemData.Bonus}");
            bonusItemData.Assign(hitGoCache.Row, hitGoCache.Column, hitGoCache.Type, bonusItemData.Bonus);
            return bonusItemData;
        }

        /// <summary>
        /// Handles one player swap. It swaps the two pieces in Items, animates them past each
        /// other, and collects the matches around both. With fewer than 3 matched pieces the swap
        /// is undone and the pieces slide back. RemoveAndCollapse then does nothing, since its loop
        /// needs at least 3 items.
        /// </summary>
        private IEnumerator FindMatches(RaycastHit2D hit2)
        {
            var hitObj2 = hit2.collider.gameObject;
            Items.Swap(_hitObj, hitObj2);
            _hitObj.GetComponent<ItemData>().HighLight(true);
            hitObj2.GetComponent<ItemData>().HighLight(true);
            _hitObj.transform.DOMove(hitObj2.transform.position, 0.2f).OnComplete(() =>
                {
                    _hitObj.GetComponent<ItemData>().HighLight(false);
                }
            );
            hitObj2.transform.DOMove(_hitObj.transform.position, 0.2f).OnComplete(() =>
                {
                    hitObj2.GetComponent<ItemData>().HighLight(false);
                }
            );
            // Waits for the 0.2 second swap tweens so matches are read once the pieces have
            // visually arrived.
            yield return new WaitForSeconds(.2f);
            var hitObjMatchesInfo = Items.GetMatches(_hitObj);
            var hitObj2MatchesInfo = Items.GetMatches(hitObj2);
            var totalMatches = hitObjMatchesInfo.MatchedItems.Union(hitObj2MatchesInfo.MatchedItems)
                .Distinct().ToList();
            if (totalMatches.Count < 3)
            {
                Items.UndoSwap();
                _hitObj.transform.DOMove(hitObj2.transform.position, 0.2f);
                hitObj2.transform.DOMove(_hitObj.transform.position, 0.2f);
                yield return new WaitForSeconds(0.2f);
            }

            // A bonus is created only when one side alone matched 4 or more and neither side's
            // match already contained a bonus piece.
            var addBonus = (hitObjMatchesInfo.MatchedItems.Count >= 4 ||
                            hitObj2MatchesInfo.MatchedItems.Count >= 4) &&
                           !BonusTypeUtilities.ContainsAnyBonus(hitObjMatchesInfo.BonusesContained) &&
                           !BonusTypeUtilities.ContainsAnyBonus(hitObj2MatchesInfo.BonusesContained);
            ItemData hitObjCache = null;
            if (addBonus)
            {
                //Prefabs to prioritize, 2 levels of priorities determined by the .Count of their MatchInfo
                var prefabInHand = hitObjMatchesInfo.MatchedItems.Count > hitObj2MatchesInfo.MatchedItems.Count
                    ? _hitObj
                    : hitObj2;
                hitObjCache = prefabInHand.GetComponent<ItemData>();
            }
            // The timer is paused for the whole cascade and resumed after it. The state returns to
            // None only afterwards, so input stays blocked while pieces move.
            GenericSingleton<GameManager>.Instance.ShouldPauseTimer = true;
            yield return StartCoroutine(RemoveAndCollapse(totalMatches, addBonus, hitObjCache,false));
            GenericSingleton<GameManager>.Instance.ShouldPauseTimer = false;
            GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.None;
            StartCheckForPotentialMatches();
            if (CheckForAllObstacleCleared())
            {
                GenericSingleton<GameManager>.Instance.LevelCompleted();
            }
        }

        /// <summary>
        /// False while a swipe bonus spawned during the current removal and has not yet been
        /// resolved. GetItemFromGeneratedCache then returns only regular pieces, so at most one
        /// swipe appears per removal run.
        /// </summary>
        private bool _readyToSpawnSwipe = true;
        /// <summary>
        /// Removes a set of pieces and keeps resolving cascades. Each pass scores the pieces,
        /// removes them grouped by the bonus that affected them with short pauses between groups,
        /// and deals 1 damage to each piece's cell. It then optionally places a bonus, collapses
        /// the affected columns, refills them, and animates the drops. New matches among moved or
        /// new pieces become the next pass. forceRemove lets a single pass run with fewer than 3
        /// items and is cleared after it.
        /// </summary>
        private IEnumerator RemoveAndCollapse(List<GameObject> itemsToRemove, bool shouldAddBonus = false, ItemData hitObjCache = null, bool forceRemove = false)
        {
            var timesRun = 1;
            bool shouldPopRandomItem = false;
            while (itemsToRemove.Count() >= 3 || forceRemove)
            {
                // Waits while the game is paused or over, so a cascade resumes where it stopped.
                yield return new WaitWhile(() =>
                    GenericSingleton<GameManager>.Instance.IsGamePaused ||
                    GenericSingleton<GameManager>.Instance.IsGameOver);
                AddScore(itemsToRemove.ToList());

                List<int> columns = new List<int>();
                BonusType oldEffector = BonusType.None;
                // Ordering by EffectedBy groups pieces by the bonus that hit them, so each group
                // change below triggers at most one pause.
                var sortedItems = itemsToRemove.OrderBy(element => element.GetComponent<ItemData>().EffectedBy)
                    .ToList(); //list to separate bonus with others
               
                // Columns are taken before removal because Collapse and the refill only process
                // these columns.
                columns = itemsToRemove.Select(go => go.GetComponent<ItemData>().Column)
                    .Distinct().ToList(); //total columns affected
                foreach (var item in sortedItems)
                {
                    Items.Remove(item);
                    if (item.GetComponent<ItemData>().EffectedBy!=oldEffector){
                        oldEffector = item.GetComponent<ItemData>().EffectedBy;
                        switch (oldEffector)
                        {
                            case BonusType.Bomb:
                                yield return new WaitForSeconds(0.1f);
                                break;
                            case BonusType.ColorBuster:
                                yield return new WaitForSeconds(0.5f);
                                break;
                            case BonusType.DestroyWholeColumn:
                                yield return new WaitForSeconds(0.3f);
                                break;
                            case BonusType.DestroyWholeRow:
                                yield return new WaitForSeconds(0.3f);
                                break;
                            case BonusType.AfterAction: //Bonus From Bonus!
                                yield return new WaitForSeconds(0.3f);
                                break;
                        }
                    }

                    var itemData = item.GetComponent<ItemData>();
                    // Every removed piece damages the cell under it by 1, which is how obstacle
                    // cells are broken down.
                    BoardInfo[itemData.Row, itemData.Column].TakeDamage(1);
                    RemoveFromScene(item, GetRandomExplosion());
                }
                
                GenericSingleton<AudioManager>.Instance.PlayFX(AudioManager.EAudioFX.GemBreak);
                if (shouldAddBonus)
                {
                    UnityEngine.Debug.Log("Total Matches: " + itemsToRemove.Count);
                    // The bonus is placed after its source piece was removed, and it fills that
                    // slot before Collapse runs, so the bonus stays where the match happened.
                    CreateBonus(hitObjCache, itemsToRemove.Count);
                    shouldPopRandomItem = true;
                }

                // Cleared so that only the first pass of a cascade can create a bonus.
                shouldAddBonus = false;

                var collapsedItemsInfo = Items.Collapse(columns);
                var newItemInfo = CreateNewItemInSpecificColumns(columns);
                var maxDistance = Mathf.Max(collapsedItemsInfo.MaxDistance, newItemInfo.MaxDistance);
                // Collapsed pieces finish moving before new pieces drop. Both use the same max
                // distance, so both phases last equally long.
                yield return MoveAndAnimate(collapsedItemsInfo.AlteredItems, maxDistance).WaitForCompletion();
                yield return MoveAndAnimate(newItemInfo.AlteredItems, maxDistance).WaitForCompletion();

                // Only pieces that moved or were created are checked for new matches.
                itemsToRemove = Items.GetMatches(collapsedItemsInfo.AlteredItems)
                    .Union(Items.GetMatches(newItemInfo.AlteredItems)).Distinct().ToList();
                timesRun++;
                forceRemove = false;
            }

            if (shouldPopRandomItem)
            {
                //this take up another matches, call before resetting readyToSpawn
                yield return StartCoroutine(RemoveRandomItemOnCreateBonus(hitObjCache.Row, hitObjCache.Column));
            }
            // Re-enables swipe spawning for later refills. Because RemoveRandomItemOnCreateBonus
            // calls RemoveAndCollapse recursively, the inner call also sets this before the outer
            // one finishes.
            _readyToSpawnSwipe = true;
        }

        #endregion

        #region UPDATE LOOP

        /// <summary>
        /// Input handling as a small state machine. A press on a collider while in None selects
        /// that piece. Holding and moving onto a different collider either starts a swap
        /// (neighbours only, moving to Animating) or cancels. Releasing the button cancels the
        /// selection.
        /// </summary>
        private void Update()
        {
            if (GenericSingleton<GameManager>.Instance.IsGamePaused || GenericSingleton<GameManager>.Instance.IsGameOver)
            {
                return;
            }

            if (GenericSingleton<GameManager>.Instance.CurrentGameState == GameplayState.None)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // A zero-length 2D ray at the pointer's world position returns the collider
                    // under the pointer.
                    var hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition),
                        Vector2.zero);
                    if (hit.collider != null)
                    {
                        _hitObj = hit.collider.gameObject;
                        GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.SelectionStarted;
                    }
                }
            }

            else if (GenericSingleton<GameManager>.Instance.CurrentGameState == GameplayState.SelectionStarted)
            {
                if (Input.GetMouseButton(0))
                {
                    var hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition),
                        Vector2.zero);
                    // The same piece is ignored, so the check waits until the pointer reaches
                    // another piece.
                    if (hit.collider != null && _hitObj != hit.collider.gameObject)
                    {
                        // Hinting stops as soon as the player drags onto another piece, before
                        // neighbour validity is known.
                        StopCheckForPotentialMatches();
                        if (!Match3Utilities.AreVerticalOrHorizontalNeighbors(_hitObj.GetComponent<ItemData>(),
                            hit.collider.gameObject.GetComponent<ItemData>()))
                        {
                            GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.None;
                        }
                        else
                        {
                            GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.Animating;
                            FixSortingLayer(_hitObj, hit.collider.gameObject);
                            StartCoroutine(FindMatches(hit));
                        }
                    }
                }
                else
                {
                    GenericSingleton<GameManager>.Instance.CurrentGameState = GameplayState.None;
                }
            }
        }

        #endregion

        #region GAME STATE

        /// <summary>
        /// Forwards the pieces of each removal pass to GameManager for scoring.
        /// </summary>
        void AddScore(List<GameObject> matches)
        {
            GenericSingleton<GameManager>.Instance.AddScore(matches);
        }

        /// <summary>
        /// Reports a change of -1 with the false flag to GameManager and broadcasts the returned
        /// value, then plays the glass sound.
        /// </summary>
        void OnObstacleDestroyed()
        {
            OnUpdateObstacleCount.SafeInvoke(GenericSingleton<GameManager>.Instance.UpdateObstacleCount(-1, false));

            GenericSingleton<AudioManager>.Instance.PlayFX(AudioManager.EAudioFX.GlassShatter);
        }

        /// <summary>
        /// True once GameManager's obstacle total reaches zero or below.
        /// </summary>
        bool CheckForAllObstacleCleared()
        {
            return GenericSingleton<GameManager>.Instance.TotalObstacleThisLevel <= 0;
        }

        void OnLevelCompleted(int levelsCompleted)
        {
            StartCoroutine(LevelCompleted());
        }

        /// <summary>
        /// Hides the board, shows the cleared toast with the timer paused, and then either loads
        /// the next level behind a loader or ends the game when CurrentLevel has reached EndLevel.
        /// </summary>
        private IEnumerator LevelCompleted()
        {
            SetVisibleBoard(false);
            
            yield return new WaitForSeconds(0.5f);
            GenericSingleton<GameManager>.Instance.ShouldPauseTimer = true;
            UIToastNotification.Instance.TriggerToast("All Glasses Cleared..", 1.2f);
            yield return new WaitForSeconds(1.3f);
            //Load next
            if (CurrentLevel < SessionConfig.EndLevel)
            {
                // The next level index comes from IndexJumpBy on the level collection, one step
                // past CurrentLevel.
                var nextLevel = SessionConfig.LevelCollection.IndexJumpBy(CurrentLevel, 1, true);
                UILoaderM3.Instance.StartLoader();
                UILoaderM3.Instance.SetText("Level Cleared...");
                yield return new WaitForSeconds(0.8f);
                UILoaderM3.Instance.StopLoader(true);
                LoadLevelData(nextLevel);
            }
            else
            {
                GenericSingleton<GameManager>.Instance.GameOverOnAllLevelsCompleted();
            }
        }

        private void OnGameOver(GameOverCondition gameOverCondition, string message)
        {
            SetVisibleBoard(false);
        }

        #endregion

        #region ITEM

        /// <summary>
        /// Returns a random prefab from the level's item cache. Outside of board setup, and only
        /// while _readyToSpawnSwipe is set, it may instead return a row or column swipe bonus with
        /// weights 0.9 for regular and 0.05 each for the swipes. A swipe is offered only while its
        /// remaining count is above zero. Returning a swipe uses up one of that count and blocks
        /// further swipes until the current removal run ends.
        /// </summary>
        public GameObject GetItemFromGeneratedCache(bool initialing = false)
        {
            GameObject horizontalSwipe = null;
            GameObject verticalSwipe = null;
            var regularItem = _currentItemCache.PickRandom();
            if (initialing || !_readyToSpawnSwipe)
            {
                return regularItem;
            }

            if (CurrentHorizontalBonusCount > 0)
            {
                horizontalSwipe = GetRandomBonusItemByBonusType(BonusType.DestroyWholeRow,ItemKindsToSpawn);
            }

            if (CurrentVerticalBonusCount > 0)
            {
                verticalSwipe = GetRandomBonusItemByBonusType(BonusType.DestroyWholeColumn,ItemKindsToSpawn);
            }

            var item = EnumeratorExtensions.ChooseByChance(new KeyValuePair<GameObject, double>(regularItem, 0.9),
                new KeyValuePair<GameObject, double>(horizontalSwipe, 0.05),
                new KeyValuePair<GameObject, double>(verticalSwipe, 0.05));

            // When a swipe count is zero its entry is null, so a null pick falls back to the
            // regular piece.
            if (item == null)
            {
                item = regularItem;
            }

            switch (item.GetComponent<ItemData>().Bonus)
            {
                case BonusType.DestroyWholeRow:
                    CurrentHorizontalBonusCount--;
                    _readyToSpawnSwipe = false;
                    break;
                case BonusType.DestroyWholeColumn:
                    CurrentVerticalBonusCount--;
                    _readyToSpawnSwipe = false;
                    break;
            }


            return item;

        }

        /// <summary>
        /// Limits the spawnable kinds to the first range item prefabs, clamped to at least 1 and at
        /// most the prefab count. A range of 0 gives 1 kind; 10 with 6 prefabs gives 6.
        /// </summary>
        public void GenerateItemCacheFromConfig(int range)
        {
            range = Mathf.Clamp(range, 1, ItemPrefabs.Length);
            _currentItemCache = ItemPrefabs.Take(range).ToList();
        }

        /// <summary>
        /// Follow-up after a bonus is created. It picks a random piece other than the new bonus,
        /// marks it as hit by AfterAction, and adds any pieces matched from it. The group is then
        /// force-removed even when there are fewer than 3.
        /// </summary>
        private IEnumerator RemoveRandomItemOnCreateBonus(int sourceRow, int sourceColumn)
        {
            GameObject sourceItem = Items[sourceRow, sourceColumn];
            GameObject randomPopItem;
            // Re-rolls while it lands on the bonus itself; a null result ends the loop and the
            // coroutine.
            do
            {
                randomPopItem = Items.GetRandomItem();
            } while (randomPopItem == sourceItem && randomPopItem != null);

            if (randomPopItem == null)
            {
                yield break;
            }
            // AfterAction makes RemoveAndCollapse insert its 0.3 second pause before this group is
            // removed.
            randomPopItem.GetComponent<ItemData>().EffectedBy = BonusType.AfterAction;
            var randomPopList = new List<GameObject>(){randomPopItem};
            randomPopList.AddRange(Items.GetMatches(randomPopItem,true).MatchedItems);
            randomPopList = randomPopList.Distinct().ToList();
            yield return new WaitForSeconds(0.3f); //wait for tween
            yield return StartCoroutine(RemoveAndCollapse(randomPopList,false,null,true));
        }

        #endregion

        #region ITEM BONUS EFFECTS

        /// <summary>
        /// Punches the camera and then snaps it back to the position saved in Initialize, so
        /// repeated shakes cannot leave it offset.
        /// </summary>
        public void ShakeCamera()
        {
            GameCamera.transform.DOPunchPosition(new Vector2(0.2f, 0.2f), 0.5f, 20, 1, false).OnComplete(() =>
            {
                GameCamera.transform.localPosition = DefaultCameraPosition;
            });
            GenericSingleton<AudioManager>.Instance.PlayFX(AudioManager.EAudioFX.Bomb);
        }

        /// <summary>
        /// Draws one lightning bolt from the source to each affected piece. The bolts are parented
        /// under ItemContainer and use local positions, so both ends are in the container's space.
        /// </summary>
        public void ColorBusterConnect(GameObject source, List<GameObject> affectedItems)
        {
            foreach (var item in affectedItems)
            {
                var lightningCache = Instantiate(LightningPrefab, ItemContainer.transform, false);
                var lightning = lightningCache.GetComponent<LightningBoltScript>();
                if (lightning)
                {
                    lightning.StartObject.transform.localPosition = source.transform.localPosition;
                    lightning.EndObject.transform.localPosition = item.transform.localPosition;
                }
            }
            GenericSingleton<AudioManager>.Instance.PlayFX(AudioManager.EAudioFX.ColorBuster);
        }

        /// <summary>
        /// Animates a trail across the board: along the source's column from y -5 to 1.7 for column
        /// bonuses, or along its row from x -3 to 3 otherwise. The instance stays inactive until
        /// moved to the start point, so the trail does not draw from where it was spawned. Without
        /// a TrailRenderer it stays inactive and only the sound plays.
        /// </summary>
        public void SwipeEffect(GameObject source, BonusType type)
        {
            var startPos = type == BonusType.DestroyWholeColumn
                ? new Vector3(source.transform.localPosition.x, -5f)
                : new Vector3(-3, source.transform.localPosition.y);
            var endPos = type == BonusType.DestroyWholeColumn
                ? new Vector3(source.transform.localPosition.x, 1.7f)
                : new Vector3(3, source.transform.localPosition.y);
            var swipeCache = Instantiate(SwipeEffectPrefab, ItemContainer.transform, false);
            var trail = swipeCache.GetComponent<TrailRenderer>();
            swipeCache.Deactivate();
            if (trail)
            {
                var effect = DOTween.Sequence();
                effect.Append(swipeCache.transform.DOLocalMove(startPos, 0)).AppendCallback(() => { swipeCache.Activate();});
                effect.Append(type == BonusType.DestroyWholeColumn
                    ? swipeCache.transform.DOLocalMoveY(endPos.y, 0.2f)
                    : swipeCache.transform.DOLocalMoveX(endPos.x, 0.2f));
                effect.Play();
            }
            GenericSingleton<AudioManager>.Instance.PlayFX(AudioManager.EAudioFX.Swipe);
        }
        
        /// <summary>
        /// Shows or hides the pieces and cells together.
        /// </summary>
        private void SetVisibleBoard(bool bActive)
        {
            if (bActive)
            {
                ItemContainer.Activate();
                BoardContainer.Activate();
            }
            else
            {
                ItemContainer.Deactivate();
                BoardContainer.Deactivate();
            }
        }

        /// <summary>
        /// Exchanges the grid coordinates stored on two ItemData objects without touching Items or
        /// transforms. Returns false and changes nothing if either is null.
        /// </summary>
        public static bool Swap(ItemData a, ItemData b)
        {
            if (a == null || b == null)
            {
                return false;
            }

            //move items
            var rowBuffer = a.Row;
            a.Row = b.Row;
            b.Row = rowBuffer;
            var colBuffer = a.Column;
            a.Column = b.Column;
            b.Column = colBuffer;
            return true;
        }

        #endregion
    }
}
