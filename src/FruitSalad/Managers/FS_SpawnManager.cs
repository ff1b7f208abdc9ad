/*
 * Spawns fruit, bomb and power-up objects from pools of child transforms while a game runs.
 * StartGamePlay reads settings from FS_GameManager, builds a random power-up schedule and starts a
 * timer coroutine. Each tick of that timer advances the game clock, picks the bomb limits for the
 * current time window, drops scheduled power-ups, shortens the delay between throws and grows a
 * value passed to each spawned object's Enable. Spawning is a chain of batches: Update starts one
 * when _isSpawnBatch is set, and the batch coroutine sets the flag again when it is done. Each
 * batch is a string of 'f' and 'b' letters from the session tables, turned into free pool children
 * and placed at the world x of the screen's top-right corner at cycling depths. Game over stops
 * all coroutines and turns the bombs off after a short pause.
 */
using FruitSalad.GameData;
using FruitSalad.Gameplay;
using FruitSalad.Gameplay.Spawnables;
using Support.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FruitSalad.Managers
{
    public class FS_SpawnManager : Tortevex_GenericSingleton<FS_SpawnManager>
    {
        /// <summary>
        /// Parent whose children form the bomb pool; GetFreeSpawnable reserves a free child from it
        /// and DeactivateAllBombs turns every child off at game over.
        /// </summary>
        [SerializeField]
        private Transform _bomb;

        /// <summary>
        /// Bomb limits for the current time window plus running counts; it is a struct field, so
        /// its members are changed in place.
        /// </summary>
        private BombDetails _bombDetails;

        /// <summary>
        /// Fruit pool parents; one is picked at random for each item and a free child is taken from
        /// it.
        /// </summary>
        [SerializeField]
        private Transform[] _fruits;

        /// <summary>
        /// Whole ticks counted by StartGameTimer; compared against power-up times and the ends of
        /// the bomb windows.
        /// </summary>
        private float _gameTimer;

        /// <summary>
        /// Set when the next batch may start; Update consumes it and SpawnObjectsCoroutine sets it
        /// again when a batch ends.
        /// </summary>
        private bool _isSpawnBatch;

        /// <summary>
        /// Bombs stay out of combinations until this turns true, which the timer does once the
        /// clock passes BombStartTimeDelay.
        /// </summary>
        [SerializeField]
        private bool _isSpawnBombs;

        /// <summary>
        /// When false, non-bomb objects are handed back to the pool instead of being thrown.
        /// </summary>
        [SerializeField]
        private bool _isSpawnFruits = true;

        private FSSessionInfo _objectGenerationData;

        [SerializeField]
        private Transform[] _powerUps;

        /// <summary>
        /// One entry per power-up copy to drop, each with the tick it appears on; rebuilt every
        /// time StartGamePlay runs.
        /// </summary>
        private List<PowerUpSpawnTime> _powerUpSpawnTimeList;

        private Vector2 _screenSize;

        /// <summary>
        /// Seconds between items and after a batch; starts from the game manager's value and
        /// shrinks each tick, never below 0.35.
        /// </summary>
        private float _spawnDelay;

        private SpawnPosition _spawnPosition;

        private Coroutine _timerCoroutine;

        private int _totalObjectsInScreen;

        /// <summary>
        /// The per-tick step and its running total; the total, capped at 0.2, shortens _spawnDelay
        /// and is passed to each object's Enable.
        /// </summary>
        private float _velocityIncreaseRate, _velocityIncreaseRateOverTime;

        /// <summary>
        /// True until Initialization runs, so the spawn made from OnEnable before any game starts
        /// is a dummy.
        /// </summary>
        public bool IsDummy = true;

        private void OnEnable()
        {
            FS_GameManager.OnGameStart += StartGamePlay;
            FS_GameManager.OnBombReachedGround += OnBombReachedGround;
            FS_GameManager.OnGameOver += OnGameOver;
            // Spawns one fruit with IsDummy, which is still true unless a game has already been
            // initialized.
            DummySpawn();
        }

        private void OnDisable()
        {
            FS_GameManager.OnGameStart -= StartGamePlay;
            FS_GameManager.OnBombReachedGround -= OnBombReachedGround;
            FS_GameManager.OnGameOver -= OnGameOver;
        }

        /// <summary>
        /// Must run before spawning starts: it fills in the settings, screen bounds and power-up
        /// schedule that the other methods read.
        /// </summary>
        private void Initialization()
        {
            _objectGenerationData = FS_GameManager.Instance.SessionConfig;
            _totalObjectsInScreen = FS_GameManager.Instance.TotalObjectsInScreen;
            _spawnDelay = FS_GameManager.Instance.SpawnDelay;
            _bombDetails.StartDelay = FS_GameManager.Instance.BombStartTimeDelay;
            // The configured rate is scaled down; for example, a setting of 10 gives a per-tick
            // step of 0.001.
            _velocityIncreaseRate = FS_GameManager.Instance.VelocityIncreaseRate * 0.0001f;

            // World position of the screen's top-right corner; its x is where objects appear and
            // its y scales their vertical spread.
            _screenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            _spawnPosition.MaxX = _screenSize.x / 2;
            _spawnPosition.MinX = -_spawnPosition.MaxX;
            _spawnPosition.Y = -_screenSize.y;
            // Fruit depths start at 40 and bomb depths at 0, which keeps the two depth ranges
            // apart.
            _spawnPosition.FruitZ = 40f;

            // The schedule reads _objectGenerationData, so this call must follow the assignment
            // above.
            SetPowerUpSpawnTime();

            IsDummy = false;
        }

        private void Update()
        {
            if (FS_GameManager.Instance.IsGamePaused || FS_GameManager.Instance.IsGameOver)
            {
                return;
            }

            // Starts at most one batch per frame; the flag stays false until that batch's
            // coroutine finishes.
            if (_isSpawnBatch)
            {
                SpawnItems();
                _isSpawnBatch = false;
            }
        }

        public void StartGamePlay()
        {
            Initialization();

            // Stops an earlier timer so that a repeated start doesn't leave two clocks ticking.
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
                _timerCoroutine = null;
            }

            _timerCoroutine = StartCoroutine(StartGameTimer());
            _isSpawnBatch = true;
        }

        /// <summary>
        /// Rolls a random tick for each power-up copy in the drop table. Random.Range on ints
        /// excludes the max, so StartTime 10 and EndTime 20 give ticks 10 to 19.
        /// </summary>
        public void SetPowerUpSpawnTime()
        {
            _powerUpSpawnTimeList = new List<PowerUpSpawnTime>();

            for (int i = 0; i < _objectGenerationData.PowerUpDropTableEntries.Length; i++)
            {
                int time;
                var powerUpCount = _objectGenerationData.PowerUpDropTableEntries[i].PowerUpCount;
                // Enum.Parse throws if a table name isn't a PowerUpType member.
                var type = (PowerUpType)System.Enum.Parse(typeof(PowerUpType),
                    _objectGenerationData.PowerUpDropTableEntries[i].PowerUpType);

                for (int j = 0; j < powerUpCount; j++)
                {
                    time = Random.Range(_objectGenerationData.PowerUpDropTableEntries[i].StartTime,
                        _objectGenerationData.PowerUpDropTableEntries[i].EndTime);
                    _powerUpSpawnTimeList.Add(new PowerUpSpawnTime(type, time));
                }
            }
        }

        /// <summary>
        /// Each unpaused pass advances the clock and runs the per-tick checks, then waits and
        /// applies the speed-up.
        /// </summary>
        private IEnumerator StartGameTimer()
        {
            while (true)
            {
                if (!FS_GameManager.Instance.IsGamePaused)
                {
                    _gameTimer++;
                    FS_GameManager.Instance.UpdateGameTime((int)_gameTimer);
                    UpdateBombCount();

                    CheckPowerUpSpawn();
                }
                else
                {
                    // While paused neither the timer nor the speed-up below advances.
                    yield return null;
                    continue;
                }

                //In case of double speed, slow down the spawn rate
                var waitTime = FS_GameManager.Instance.CurrentPowerUp == PowerUpType.DoubleSpeed ? 1.4f : 1f;
                yield return new WaitForSeconds(waitTime);

                // The per-tick step accumulates, capped at 0.2 and rounded to four decimals.
                _velocityIncreaseRateOverTime = Mathf.Clamp(_velocityIncreaseRateOverTime + _velocityIncreaseRate, 0,
                    0.2f);
                _velocityIncreaseRateOverTime =
                    Mathf.Round(_velocityIncreaseRateOverTime * 10000f) / 10000f;

                // The delay drops by the whole accumulated total each tick, so it falls faster
                // over time. It stops at 0.35 and is rounded to hundredths, so steps under half a
                // hundredth vanish: 1.0 - 0.003 = 0.997 rounds back to 1.0.
                _spawnDelay = Mathf.Clamp(_spawnDelay - _velocityIncreaseRateOverTime, 0.35f,
                    float.MaxValue);
                _spawnDelay = Mathf.Round(_spawnDelay * 100f) / 100f;

                // Bombs become allowed once the clock passes the configured start delay.
                if (!_isSpawnBombs && _gameTimer > FS_GameManager.Instance.BombStartTimeDelay)
                {
                    _isSpawnBombs = true;
                }
            }
        }

        /// <summary>
        /// Loads the current window's bomb quota and limits, and resets the window's spawned count
        /// when the window changes.
        /// </summary>
        private void UpdateBombCount()
        {
            var index = GetMaxBombCountIndex();
            // Past the last window the index equals the table length, and the last window's
            // limits stay.
            if (index < _objectGenerationData.BombDropTableEntries.Length &&
                _objectGenerationData.BombDropTableEntries[index].EndTime + _bombDetails.StartDelay >
                _gameTimer)
            {
                _bombDetails.RequiredBombs = _objectGenerationData.BombDropTableEntries[index].BombCount;
                _bombDetails.Min = _objectGenerationData.BombDropTableEntries[index].MinBombs;
                _bombDetails.Max = _objectGenerationData.BombDropTableEntries[index].MaxBombs;
            }

            // A new window starts its BombCount from zero, so RequiredBombs acts as a quota per
            // window.
            if (index != _bombDetails.PreviousBombCountIndex)
            {
                _bombDetails.BombCount = 0;
            }

            _bombDetails.PreviousBombCountIndex = index;
        }

        /// <summary>
        /// Counts the leading windows already over, with each window's end shifted by StartDelay.
        /// With EndTimes 30 and 60 and a delay of 10, tick 35 gives 0, tick 41 gives 1 and tick 71
        /// gives 2, the table length.
        /// </summary>
        private int GetMaxBombCountIndex()
        {
            var index = 0;
            for (int i = 0; i < _objectGenerationData.BombDropTableEntries.Length; i++)
            {
                if (_gameTimer >
                    _objectGenerationData.BombDropTableEntries[i].EndTime + _bombDetails.StartDelay)
                {
                    index++;
                }
                else
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Items are thrown all at once about 30% of the time, and only after tick 5; otherwise
        /// they go out one by one.
        /// </summary>
        private void SpawnItems()
        {
            var spawnables = SelectSpawnables();
            StartCoroutine(SpawnObjectsCoroutine(spawnables,
                Random.value >= 0.7f &&
                _gameTimer > 5));
        }

        private void DummySpawn()
        {
            SetupAndSpawn(FilterSelectedSpawnables("f").PickRandom(), IsDummy);
        }

        /// <summary>
        /// Picks a random row of the elements table and a random count n from it, then a random
        /// combination string from combinations entry n - 1, so a count of 3 reads entry 2.
        /// </summary>
        private List<Transform> SelectSpawnables()
        {
            List<Transform> spawnables = new List<Transform>();
            int elementsTableIndex = Random.Range(0, _objectGenerationData.ElementsTableEntries.Length);
            int elementsRangeIndex =
                Random.Range(0, _objectGenerationData.ElementsTableEntries[elementsTableIndex].NumElements.Length);
            var elementCount =
                _objectGenerationData.ElementsTableEntries[elementsTableIndex].NumElements[elementsRangeIndex] - 1;

            var combinationIndex =
                Random.Range(0, _objectGenerationData.ElementsCombinationsTableEntries[elementCount].Combinations.Length);

            var selectedCombination =
                _objectGenerationData.ElementsCombinationsTableEntries[elementCount].Combinations[combinationIndex];
            spawnables = FilterSelectedSpawnables(selectedCombination);

            return spawnables;
        }

        /// <summary>
        /// Turns a combination string into pool objects. Only its number of 'b's is kept: that
        /// count is clamped to Min..Max+1 and laid out as one contiguous run at a random start, so
        /// "fbfb" with Min 1 and Max 1 keeps 2 bombs and may become "fbbf". While bombs aren't
        /// allowed yet, every letter becomes 'f'.
        /// </summary>
        private List<Transform> FilterSelectedSpawnables(string combination)
        {
            List<Transform> spawnables = new List<Transform>();

            var newCombination = string.Empty;
            // Splitting on 'b' gives one more piece than there are 'b's.
            var bombCount = combination.Split('b').Length - 1;
            if (bombCount > 0)
            {
                bombCount = Mathf.Clamp(bombCount, _bombDetails.Min, _bombDetails.Max + 1);
            }
            else
            {
                bombCount = 0;
            }

            // The start is drawn below length - bombCount so that the run ends inside the string.
            var index = Random.Range(0,( combination.Length - bombCount));
            for (int i = 0; i < combination.Length; i++)
            {
                if (i >= index && i < (bombCount + index) && _isSpawnBombs)
                {
                    newCombination += 'b';
                }
                else
                {
                    newCombination += 'f';
                }
            }

            // Each letter yields a reserved pool child, or null when the chosen pool has no free
            // child.
            newCombination.ForEach(item => { spawnables.Add(GetFreeSpawnable(item)); });

            return spawnables;
        }

        /// <summary>
        /// A 'b' becomes a bomb only while bombs on screen stay under Max and this window's quota
        /// isn't met; otherwise it falls back to a random fruit pool.
        /// </summary>
        private Transform GetFreeSpawnable(char symbol)
        {
            var spawnable = _fruits.PickRandom();
            if (symbol == 'b' && _bombDetails.BombsInScreen < _bombDetails.Max &&
                _bombDetails.BombCount < _bombDetails.RequiredBombs)
            {
                spawnable = _bomb;
                _bombDetails.BombCount++;
                _bombDetails.BombsInScreen++;
            }

            FS_Spawnables freeSpawnables = null;

            // Takes the first free child and marks it used at once, so later letters in the same
            // batch can't get it.
            foreach (Transform spawn in spawnable)
            {
                freeSpawnables = spawn.GetComponent<FS_Spawnables>();

                if (freeSpawnables.State == ObjectState.IsFree)
                {
                    freeSpawnables.State = ObjectState.IsUsed;
                    break;
                }

                freeSpawnables = null;
            }

            // Null when every child is busy; the batch coroutine skips null entries.
            return freeSpawnables ? freeSpawnables.transform : null;
        }

        /// <summary>
        /// Throws a batch, then waits before setting _isSpawnBatch so that Update starts the next
        /// one. With 3 items and a 0.5 s delay, throwing all at once waits 1.5 s; throwing one by
        /// one waits 0.5 s after each item, also waiting out any pause, then another 1.5 s.
        /// </summary>
        private IEnumerator SpawnObjectsCoroutine(List<Transform> spawnables, bool isThrowAtOnce)
        {
            if (isThrowAtOnce)
            {
                foreach (var spawn in spawnables)
                {
                    if (spawn != null)
                    {
                        SetupAndSpawn(spawn);
                    }
                }

                yield return new WaitForSeconds(_spawnDelay * spawnables.Count);
            }
            else
            {
                foreach (var item in spawnables)
                {
                    if (item != null)
                    {
                        SetupAndSpawn(item);
                    }

                    yield return new WaitForSeconds(_spawnDelay);
                    yield return new WaitWhile(() => FS_GameManager.Instance.IsGamePaused);
                }

                yield return new WaitForSeconds(_spawnDelay * spawnables.Count);
            }

            _isSpawnBatch = true;
        }

        /// <summary>
        /// Places the object at the screen's right-edge x with a random vertical offset within 20%
        /// of the screen height either way. Its depth comes from a cycling cursor: fruits take 40,
        /// 45 and so on up to 95, then back to 40, and bombs take 0 to 35.
        /// </summary>
        private void SetupAndSpawn(Transform spawnable, bool dummy = false)
        {
            //Setup Position
            float x = Random.Range(-_screenSize.y * 0.2f, _screenSize.y * 0.2f);
            float z;
            if (spawnable.CompareTag("Bomb"))
            {
                z = _spawnPosition.BombZ;
                _spawnPosition.BombZ += 5f;
                if (_spawnPosition.BombZ >= 40f)
                {
                    _spawnPosition.BombZ = 0;
                }
            }
            else
            {
                z = _spawnPosition.FruitZ;
                _spawnPosition.FruitZ += 5f;
                if (_spawnPosition.FruitZ >= 100f)
                {
                    _spawnPosition.FruitZ = 40f;
                }
            }

            spawnable.position = new Vector3(_screenSize.x, x, z);

            //Update State of the object
            var spawnables = spawnable.GetComponent<FS_Spawnables>();
            if (spawnables.SpawnableTag != SpawnableTags.Bomb && _isSpawnFruits)
            {
                FS_AudioManager.Instance.Play(FS_SFX.FruitSpawn);
                // Dummy fruits are split on the spot instead of activated.
                if (!dummy)
                {
                    spawnable.Activate();
                }
                else
                {
                    spawnable.GetComponent<FS_Fruit>().Split(0f, 0f);
                }

                spawnables.Enable(_velocityIncreaseRateOverTime, dummy);
            }
            else if (spawnables.SpawnableTag == SpawnableTags.Bomb)
            {
                FS_AudioManager.Instance.Play(FS_SFX.BombSpawn);
                if (!dummy)
                {
                    spawnable.Activate();
                }

                spawnables.Enable(_velocityIncreaseRateOverTime, false);
            }
            else
            {
                // A non-bomb object while fruit spawning is off goes back to the pool unthrown.
                spawnables.State = ObjectState.IsFree;
            }
        }

        /// <summary>
        /// Drops every power-up scheduled for the current tick, between 0 and 20% of the screen
        /// height and at depth 10; if no inactive object of a type is left, that drop is skipped.
        /// </summary>
        private void CheckPowerUpSpawn()
        {
            var powerUpsToSpawn = GetPowerUpToSpawn();
            if (powerUpsToSpawn.Count == 0)
            {
                return;
            }

            for (int i = 0; i < powerUpsToSpawn.Count; i++)
            {
                var type = powerUpsToSpawn[i];
                var powerUp = GetPowerUp(type);

                if (powerUp != null)
                {
                    var x = Random.Range(0, _screenSize.y * 0.2f);
                    powerUp.position = new Vector3(_screenSize.x, x, 10);
                    var powerUpObj = powerUp.GetComponent<FS_Spawnables>();

                    FS_AudioManager.Instance.Play(FS_SFX.FruitSpawn);
                    powerUp.Activate();
                    powerUpObj.Enable(_velocityIncreaseRateOverTime, false);
                }
            }
        }

        private List<PowerUpType> GetPowerUpToSpawn()
        {
            List<PowerUpType> powers = new List<PowerUpType>();
            foreach (var power in _powerUpSpawnTimeList)
            {
                // An exact match works because the clock moves only in whole steps.
                if (power.Time == _gameTimer)
                {
                    powers.Add(power.Type);
                }
            }

            return powers;
        }

        /// <summary>
        /// Returns the first inactive pool object of the given type, or null.
        /// </summary>
        private Transform GetPowerUp(PowerUpType type)
        {
            foreach (var power in _powerUps)
            {
                if (power.GetComponent<FS_PowerUp>().PowerUpType == type &&
                    !power.gameObject.activeSelf)
                {
                    return power;
                }
            }

            return null;
        }

        private void OnBombReachedGround()
        {
            // Frees a slot under Max for the next bomb letter.
            _bombDetails.BombsInScreen--;
        }

        /// <summary>
        /// Stops the clock and any running batch, then clears the bomb pool after 1.5 s.
        /// </summary>
        private void OnGameOver(FS_GameOverCondition gameOverCondition, Transform transform, string message)
        {
            _isSpawnBatch = false;
            StopAllCoroutines();

            StartCoroutine(DeactivateAllBombs());
        }

        private IEnumerator DeactivateAllBombs()
        {
            yield return new WaitForSeconds(1.5f);

            foreach (Transform bomb in _bomb)
            {
                bomb.Deactivate();
            }
        }

        private struct PowerUpSpawnTime
        {
            public readonly PowerUpType Type;
            public readonly int Time;

            public PowerUpSpawnTime(PowerUpType type, int time)
            {
                Type = type;
                Time = time;
            }
        }

        /// <summary>
        /// StartDelay shifts every window end, BombCount counts bombs spawned in the current window
        /// against RequiredBombs, BombsInScreen counts live bombs against Max, and Min and Max
        /// bound how many bombs a combination yields.
        /// </summary>
        private struct BombDetails
        {
            public float StartDelay;
            public int PreviousBombCountIndex;
            public int BombCount;
            public int BombsInScreen;
            public int RequiredBombs;
            public int Min;
            public int Max;
        }

        /// <summary>
        /// FruitZ and BombZ are depth cursors that SetupAndSpawn advances.
        /// </summary>
        private struct SpawnPosition
        {
            public float MinX;
            public float MaxX;
            public float Y;
            public float FruitZ;
            public float BombZ;
        }
    }
}
