/*
 * Builds and recycles the road of a runner game. A fixed ring of 30 RoadCell slots is filled one
 * cell at a time from the active RoadTheme's tile pools, and each new cell is placed relative to
 * _lastCreatedCell. The public createRandomCell picks a cell type, either from an unlock counter
 * or from difficulty weights, and a direction from the corner and T-junction rules. createCell
 * then applies progression and straight-buffer overrides, fetches the tile, runs tutorial triggers
 * and builds both arms of any T junction. Update drives a theme change through tunnel cells as a
 * small state machine, while a coroutine attaches powerups to the newest cell on timings read from
 * the server session's power-up table. releaseCells and releaseAllCells return visited cells'
 * tiles, coins and powerups to their owners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadController : MonoBehaviour
{
    /// <summary>
    /// States of a theme change, advanced in this order: updateThemeChange sets
    /// createTunnelEntrance, createRandomCell moves to createTunnelInterior after laying the
    /// entrance, updateThemeChange enters switchThemes once only interior cells remain,
    /// finishThemeChange moves to createTunnelExit after two seconds, and createRandomCell returns
    /// to NONE after the exit cell.
    /// </summary>
    public enum themeChangeStates
    {
        NONE,
        createTunnelEntrance,
        createTunnelInterior,
        switchThemes,
        createTunnelExit
    }

    /// <summary>
    /// Set in Awake; GetInstance logs an error but still returns null if no instance has woken yet.
    /// </summary>
    private static RoadController _instance;

    public bool debug;
    public bool initialized;
    public GameController gameController;
    /// <summary>
    /// roadThemesIndex indexes this list, and switchThemes walks through it in order, wrapping back
    /// to the first entry.
    /// </summary>
    public List<RoadTheme> roadThemes;

    public static event Action<RoadTheme> OnThemeChangeCompleted;
    public static event Action OnSwitchThemeBegin;

    /// <summary>
    /// Index of the active theme in roadThemes; reset always brings it back to 0.
    /// </summary>
    public int roadThemesIndex;

    // tunnel cells - only 1 context
    public GameObject tileTunnelInterior;
    /// <summary>
    /// Pool of ten interior tunnel tiles, built in initTunnels and rebuilt by switchTunnelCells
    /// from the outgoing theme's own interior tile when that theme has one.
    /// </summary>
    StaticModel_Pool _tilesTunnelInterior;
    /// <summary>
    /// False while the tunnel is first being filled; set true after switchThemes so interior cells
    /// come from the new theme's interior tile first, with the pool as a fallback.
    /// </summary>
    bool _useThemeTunnelInterior;

    /// <summary>
    /// Cells between unlocks of the next cell type in createCell; the counts two and one below it
    /// force straight cells just before each unlock.
    /// </summary>
    public int numCellsPassedToAddCellType = 15;
    //Timeoffset: Value set if powerup should spawn excatly on time offer the duration, 
    //will decrease a number of seconds for excatueing powerup spawn
    private int timeOffset = 6;

    public bool tutorialEnabled;

    /// <summary>
    /// When true, any cell that follows a non-straight cell, other than the half-tile variants, is
    /// turned into a plain I_Tile.
    /// </summary>
    public bool alwaysITilesBetweenObstacles = true;
    public themeChangeStates themeChangeState = themeChangeStates.NONE;

    /// <summary>
    /// Size of the cell ring: Start fills _roadCells with this many RoadCell objects, the list
    /// never grows, and every new cell reuses the first slot whose inUse is false.
    /// </summary>
    private const int _MAXCELLS = 30;
    List<RoadCell> _roadCells;

    /// <summary>
    /// Cell that the next cell is positioned from; setupTJunction and markBranchVisited move it
    /// back to the junction or forward to an arm's end.
    /// </summary>
    RoadCell _lastCreatedCell;
    /// <summary>
    /// True while a T junction waits for a branch choice: createRandomCell does nothing, the
    /// progression rules in createCell are skipped, and canCreateCell rejects corners, T tiles and
    /// switch tiles.
    /// </summary>
    bool _hasTCell;

    /// <summary>
    /// Counts every cell created since reset; createRandomCell only attaches coins once it passes
    /// 10.
    /// </summary>
    int _totalCreatedCells;
    /// <summary>
    /// Counter toward the next unlock; it drops back to 0 at each unlock and starts at -35 when the
    /// tutorial is on, which delays the first unlock.
    /// </summary>
    int _createdCells;
    int _createdCellsSinceLastCorner;
    /// <summary>
    /// Exclusive upper bound for uniform picks, or the number of weighted types when difficulty
    /// increases; -1 disables weighted picks until progression or the first corner raises it.
    /// </summary>
    int _maxCellType;
    int _totalCellsSinceLastThemeChange;
    int _numThemesChanged;

    StaticModel_PoolItem _newArch, _newDeco;
    StaticModel_PoolItem _pI;
    RoadCell _newCell;

    /// <summary>
    /// Straight cells still to be laid by reset; createCell skips all progression rules until this
    /// has counted down to 0.
    /// </summary>
    int numCellsToGen = 4;
    /// <summary>
    /// After a tunnel exit, the next 10 createCell calls are forced to I_Tile in the last cell's
    /// direction.
    /// </summary>
    int _newThemeRespite;

    /// <summary>
    /// Remaining cells whose obstacle type is replaced by I_Tile; it is set after corners by
    /// chance, after duck tiles, and raised by 20 on corners while the last tutorial index is not
    /// 3.
    /// </summary>
    int _numITileConvert;
    public int numITileConvert = 3;
    public float numITileConvertChance = 0.9f;

    public bool bufferAfterDuck;
    public int numITileBufferDuck = 1;

    public Transform tunnelEntrance;

    /// <summary>
    /// One weight per cell type index, 22 in all; getRandomCellType draws from the first
    /// _maxCellType of them, and updateThemeChange eases them toward GlobalSettings.endDifficulty
    /// while playing.
    /// </summary>
    public float[] currentDifficulty = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    public List<RunnerPowerUpTableEntry> powerUpTableEntries = new List<RunnerPowerUpTableEntry>();
    /// <summary>
    /// Only reset to 0 in reset; nothing shown here reads it.
    /// </summary>
    public float _currentLevel;

    public List<RoadCell> roadCells { get { return _roadCells; } }
    public RoadCell lastCreatedCell { get { return _lastCreatedCell; } }
    public bool hasTCell { get { return _hasTCell; } set { _hasTCell = value; } }

    public bool themeReady
    {
        get
        {
            return roadThemes[roadThemesIndex].themeReady;
        }
    }

    public int totalCellsSinceLastThemeChange
    {
        get { return _totalCellsSinceLastThemeChange; }
    }

    /// <summary>
    /// Fetched in Awake; SetPowerUpTypeBasedOnTime walks its RunnerPowerUpTableEntries in order.
    /// </summary>
    public RunnerSessionInfo _sessionInfo;
    private float sessionStartTime;
    /// <summary>
    /// True while a powerup is pending, so getRandomCellType returns only plain I_Tile cells for
    /// the powerup to land on.
    /// </summary>
    private bool isPowerUpZone;
    /// <summary>
    /// Set after each spawn, so getRandomCellType forces one more I_Tile and then clears it.
    /// </summary>
    private bool isPowerUpSpawned;

    /// <summary>
    /// Returns the instance set in Awake; callers get null, after a logged error, if no
    /// RoadController has woken yet.
    /// </summary>
    public static RoadController GetInstance()
    {
        if (_instance == null)
            Debug.LogError("RoadController not yet initialized");

        return _instance;
    }

    /// <summary>
    /// Registers as the instance, subscribes to GameController events and fetches the session
    /// synchronously, all before Start runs.
    /// </summary>
    void Awake()
    {
        _instance = this;
        addListeners();
        GetSessionInfoFromServer();
    }

    void OnDestroy()
    {
        removeListeners();
    }

    /// <summary>
    /// Allocates the cell slots before any theme pools exist; the first road is laid later by
    /// Update once the theme reports it is ready.
    /// </summary>
    void Start()
    {
        // A non-zero value here is written by handleMessageCreation when the tutorial finishes, so
        // the tutorial shows only once per device.
        if (PlayerPrefs.GetInt("isTuotorial", 0) != 0)
            tutorialEnabled = false;
        _roadCells = new List<RoadCell>(_MAXCELLS);
        sessionStartTime = Time.time;
        for (int i = 0; i < _MAXCELLS; i++)
            _roadCells.Add(new RoadCell());

        initRoads();
        initTunnels();
        roadThemes[roadThemesIndex].createPools(false);
    }

    /// <summary>
    /// Polls UIHandler every frame until it reports either a connection or a timeout, and refetches
    /// session info only when a connection was found.
    /// </summary>
    System.Collections.IEnumerator CheckInternetConnection()
    {
        UIHandler.Instance.CheckInternetConnection();
        while (!(UIHandler.Instance.IsThereConnection || UIHandler.Instance.isTimeOut))
            yield return null;

        if ((UIHandler.Instance.IsThereConnection))
        {
            GetSessionInfoFromServer();
        }
    }

    void GetSessionInfoFromServer()
    {
        _sessionInfo = Session.Instance.GetSessionInfo<RunnerSessionInfo>();
        Debug.Log("<<===Session ID==>>: " + _sessionInfo.SessionId);
    }

    /// <summary>
    /// Packs the run statistics together with the session's own power-up table into a
    /// RunnerSessionResult and hands it to UIHandler for submission.
    /// </summary>
    public void SubmitScore(RunnerSessionInfo si, int score, Session.DALVORIXGameEndReason gameEndReason,
        long sessionStartTime, long gameStartTime, long endTime,
        int gameplayDuration, int distance, int coinsCollected,
        int numPowerUpProduced, int numPowerUpCollected
        )
    {
        Debug.Log("Submit Details for session Id : " + si.SessionId);
        RunnerSessionResult _result = new RunnerSessionResult(
            si.SessionId,
            sessionStartTime, gameStartTime, endTime, score, gameEndReason,
            gameplayDuration, distance, coinsCollected, numPowerUpProduced, numPowerUpCollected, si.RunnerPowerUpTableEntries
        );
        UIHandler.Instance.SubmitResult(_result);
    }
    /// <summary>
    /// Stopping before starting keeps a single schedule running, and each call restarts the table
    /// from its first entry.
    /// </summary>
    public void SetPowerUpTimings()
    {
        StopCoroutine("SetPowerUpTypeBasedOnTime");
        StartCoroutine("SetPowerUpTypeBasedOnTime");
    }

    /// <summary>
    /// Debug view: a large yellow sphere marks the last created cell; small spheres mark red for
    /// visited and in use, cyan for visited and free, and green for in use and not yet visited.
    /// </summary>
    void OnDrawGizmos()
    {
        if (_roadCells != null && debug)
        {
            foreach (RoadCell cell in _roadCells)
            {
                if (cell == _lastCreatedCell)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawWireSphere(cell.position, 5.0f);
                }

                if (cell.visited && cell.inUse)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawWireSphere(cell.position, 2.5f);
                }
                if (cell.visited && cell.inUse == false)
                {
                    Gizmos.color = Color.cyan;
                    Gizmos.DrawWireSphere(cell.position, 2.5f);
                }
                if (cell.visited == false && cell.inUse)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawWireSphere(cell.position, 2.5f);
                }
            }
        }
    }

    /// <summary>
    /// The theme state machine advances every frame; the first frame on which the active theme
    /// reports ready lays the opening road once through reset.
    /// </summary>
    void Update()
    {
        updateThemeChange();

        if (themeReady && initialized == false)
        {
            reset();
            initialized = true;
        }
    }

    void addListeners()
    {
        GameController.OnPrepareRun += onPrepareRun;
        GameController.OnGameStateChanged += onGameStateChanged;
    }

    void removeListeners()
    {
        GameController.OnPrepareRun -= onPrepareRun;
        GameController.OnGameStateChanged -= onGameStateChanged;
    }

    void onPrepareRun()
    {
        reset();
    }

    /// <summary>
    /// Only the init state matters here; it also clears any remaining theme respite before
    /// rebuilding the road.
    /// </summary>
    void onGameStateChanged(GameController.gameState gs_old, GameController.gameState gs)
    {
        switch (gs)
        {
            case GameController.gameState.init:
                _newThemeRespite = 0;
                reset();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the road from scratch: returns to the first theme, rebuilding its pools and floor
    /// only if another theme was active, clears counters, releases every slot, lays an opening tile
    /// and ten straight cells heading north, then resets the difficulty weights.
    /// </summary>
    void reset()
    {
        _numThemesChanged = 0;
        themeChangeState = themeChangeStates.NONE;
        if (roadThemesIndex != 0)
        {
            roadThemes[roadThemesIndex].cleanUp();
            roadThemesIndex = 0;
            roadThemes[roadThemesIndex].createPools(false);
            if (roadThemes[roadThemesIndex].needShowFloor)
            {
                gameController.floor.SetActive(true);
                gameController.floor.GetComponent<Renderer>().sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
            }
            else
            {
                gameController.floor.SetActive(false);
            }
        }

        _totalCreatedCells = 0;
        _totalCellsSinceLastThemeChange = 0;
        // Starting at -35 instead of 0 adds 35 extra cells before the first type unlock when the
        // tutorial is enabled.
        _createdCells = (tutorialEnabled == true) ? -35 : 0;
        _createdCellsSinceLastCorner = 0;
        // While UIHandler's tutorial runs, uniform picks are limited to the range below I_Tile's
        // value; the difficulty branch further down overrides this.
        if (UIHandler.Instance.tutorialEnabled)
            _maxCellType = (int)RoadCell.cellType.I_Tile;
        else
            _maxCellType = 4;
        Debug.Log("_maxCellType " + _maxCellType);

        releaseAllCells();

        _lastCreatedCell = null;
        _hasTCell = false;

        if (_numThemesChanged > 0)
        {
            createCell(RoadCell.cellType.I_Tile_Tunnel, RoadCell.cellDirection.north, false);
            numCellsToGen = 5;
        }
        else
        {
            // The eleven reset cells already count toward _createdCells, so without the tutorial
            // the counter stands at 11 when play begins and the first unlock arrives four cells
            // later.
            createCell(RoadCell.cellType.Opening_Tile, RoadCell.cellDirection.north, false);
            numCellsToGen = 10;
        }

        // numCellsToGen reaches 0 here, which switches on the progression rules in createCell for
        // every cell after these.
        while (numCellsToGen > 0)
        {
            createCell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north, false);
            numCellsToGen--;
        }

        // reset difficulty
        if (GlobalSettings.GetInstance().hasIncreasingDifficulty)
        {
            _currentLevel = 0;
            for (int i = 0; i < currentDifficulty.Length; i++)
            {
                // Copies the start weights element by element, so later easing toward
                // endDifficulty never changes GlobalSettings.startDifficulty.
                currentDifficulty[i] = GlobalSettings.GetInstance().startDifficulty[i];
            }
            // With all tutorials triggered, all 17 weighted types are open at once; otherwise -1
            // leaves weighted picks at type 0 until createCell's progression, one step per
            // numCellsPassedToAddCellType cells, or the first corner raises it.
            _maxCellType = (RoadTutorialController.LatestTutorialTriggered == RoadTutorialController.LastTutorialIndex) ? 17 : -1;
        }
        else
        {
            for (int i = 0; i < currentDifficulty.Length; i++)
            {
                currentDifficulty[i] = 1;
            }
        }
    }

    /// <summary>
    /// The tunnel pool starts from the inspector tile and is replaced by switchTunnelCells when a
    /// theme supplies its own interior tile.
    /// </summary>
    void initTunnels()
    {
        _tilesTunnelInterior = new StaticModel_Pool();
        _tilesTunnelInterior.initialise(10, tileTunnelInterior);
    }

    void initRoads()
    {
        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            UnityEngine.Object nul = null;
            nul.name = string.Empty;
        }
    }

    /// <summary>
    /// Runs while the player is inside the tunnel: cleans up the old theme, advances to the next
    /// one with wraparound, builds its pools and sets the floor, then zeroes the cell count so the
    /// next change waits a full numCellsToSwitchTheme cells.
    /// </summary>
    void switchThemes()
    {
        themeChangeState = themeChangeStates.switchThemes;

        roadThemes[roadThemesIndex].cleanUp();
        roadThemesIndex++;
        if (roadThemesIndex >= roadThemes.Count)
            roadThemesIndex = 0;

        roadThemes[roadThemesIndex].createPools(true);
        if (roadThemes[roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.GetComponent<Renderer>().sharedMaterial = roadThemes[roadThemesIndex].floorMaterial;
        }
        else
        {
            gameController.floor.SetActive(false);
        }

        _totalCellsSinceLastThemeChange = 0;
    }

    /// <summary>
    /// Does nothing unless the change is in the switchThemes state; during its two-second wait
    /// createRandomCell keeps adding interior cells, and only afterwards is the exit cell allowed.
    /// </summary>
    public System.Collections.IEnumerator finishThemeChange()
    {
        if (themeChangeState == themeChangeStates.switchThemes)
        {
            if (OnThemeChangeCompleted != null)
            {
                OnThemeChangeCompleted(roadThemes[roadThemesIndex]);
            }

            yield return new WaitForSeconds(2.0f);

            themeChangeState = themeChangeStates.createTunnelExit;
        }

        yield return null;
    }

    /// <summary>
    /// True when every in-use slot is a tunnel interior cell; entrance cells are not marked
    /// interior, so this becomes true only after releaseCells has freed the entrance and everything
    /// before it.
    /// </summary>
    public bool hasOnlyTunnelCells()
    {
        for (int i = 0; i < roadCells.Count; i++)
        {
            if (roadCells[i].inUse && roadCells[i].isTunnelInterior == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds exactly one cell per call, chosen by themeChangeState; nothing is added while a T
    /// junction waits for its branch choice.
    /// </summary>
    public void createRandomCell()
    {
        if (hasTCell)
            return;

        if (themeChangeState == themeChangeStates.createTunnelEntrance)
        {
            // After a corner the heading is the corner's outgoing direction, so the entrance
            // continues straight out of it.
            RoadCell.cellDirection dir = _lastCreatedCell.direction;
            if (_lastCreatedCell.type == RoadCell.cellType.L_Tile)
                dir = getDirectionAfterCorner();

            // The entrance tile is initialised facing the opposite way, and its stored direction
            // is then set back to dir, which later placement reads from _lastCreatedCell.
            createCell(RoadCell.cellType.I_Tile_Tunnel, RoadCell.getOppositeDirection(dir), false);
            _lastCreatedCell.direction = dir;

            // Exposes the entrance's transform through the public tunnelEntrance field.
            tunnelEntrance = _lastCreatedCell.mesh.transform;
            themeChangeState = themeChangeStates.createTunnelInterior;
        }
        else if (themeChangeState == themeChangeStates.createTunnelInterior ||
                 themeChangeState == themeChangeStates.switchThemes)
        {
            // Interior cells keep coming both while the tunnel fills and during the two-second
            // switch.
            createTunnelInteriorCell();
        }
        else if (themeChangeState == themeChangeStates.createTunnelExit)
        {
            RoadCell.cellDirection dir = _lastCreatedCell.direction;
            if (_lastCreatedCell.type == RoadCell.cellType.L_Tile)
                dir = getDirectionAfterCorner();

            createCell(RoadCell.cellType.I_Tile_Tunnel, dir, false);

            themeChangeState = themeChangeStates.NONE;
            // The exit is followed by ten forced straight cells through _newThemeRespite in
            // createCell.
            _newThemeRespite = 10;
        }
        else
        {
            RoadCell.cellType _cellType = getRandomCellType();
            // ERROR is checked here so that no cell is built for it.
            if (_cellType == RoadCell.cellType.ERROR)
                return;

            // Direction rules: a corner picks a turn, the cell after a corner straightens out, a T
            // picks its T direction, and the cell after a T picks one branch at random. Example:
            // heading north with a corner and a roll of 0.3 gives north_west, and the following
            // cell heads west.
            RoadCell.cellDirection _nextDir = _lastCreatedCell.direction;
            if (_cellType == RoadCell.cellType.L_Tile)
            {
                _nextDir = getDirectionForCorner();
            }
            else if (_lastCreatedCell.type == RoadCell.cellType.L_Tile)
            {
                _nextDir = getDirectionAfterCorner();
            }

            if (_cellType == RoadCell.cellType.T_Tile)
            {
                _nextDir = getDirectionForTBranch();
            }
            else if (_lastCreatedCell.type == RoadCell.cellType.T_Tile)
            {
                _nextDir = getDirectionAfterT_Random(_lastCreatedCell);
            }

            // Plain straight cells must head in one of the four cardinal directions; anything else
            // is only logged.
            if (_cellType == RoadCell.cellType.I_Tile &&
                _nextDir != RoadCell.cellDirection.north &&
                _nextDir != RoadCell.cellDirection.south &&
                _nextDir != RoadCell.cellDirection.east &&
                _nextDir != RoadCell.cellDirection.west)
                Debug.LogWarning("CELLS HAVE GONE BAD...");

            createCell(_cellType, _nextDir, true);

            // The first ten cells since reset carry no coins.
            if (_totalCreatedCells > 10)
                CoinsController.GetInstance().attachCoinsToCell(_lastCreatedCell);
        }
    }
    // Changing it to Co-routine to support diret Time based Cells spawn
    System.Collections.IEnumerator SetPowerUpTypeBasedOnTime()
    {
        if (UIHandler.Instance.tutorialEnabled)
        {
            yield return new WaitForSeconds(18f);
            PowerupsController.GetInstance().attachPowerupToCell(_lastCreatedCell, PowerupsController.PowerupType.Magnet);
            while (UIHandler.Instance.tutorialEnabled)
                yield return null;
        }
        int startRange = 1;
        int waitTime = 0;
        foreach (var e in _sessionInfo.RunnerPowerUpTableEntries)
        {
            Debug.Log(e);
            startRange = 1;
            List<PowerupsController.PowerupType> pTs = new List<PowerupsController.PowerupType>();
            // A count only decides whether the type takes part; a count of 3 still spawns that
            // type once per entry.
            if (e.HeartCount > 0)
            {
                Debug.Log("HeartCount : " + e.HeartCount);
                pTs.Add(PowerupsController.PowerupType.Invisible);
            }
            if (e.RocketCount > 0)
            {
                Debug.Log("RocketCount : " + e.RocketCount);
                pTs.Add(PowerupsController.PowerupType.Rocket);
            }
            if (e.MagnetCount > 0)
            {
                Debug.Log("MagnetCount : " + e.MagnetCount);
                pTs.Add(PowerupsController.PowerupType.Magnet);
            }

            if (e.X2BoosterCount > 0)
            {
                Debug.Log("X2BoosterCount : " + e.X2BoosterCount);
                pTs.Add(PowerupsController.PowerupType.X2XBooster);
            }

            if (pTs.Count > 0)
            {
                while (pTs.Count > 0)
                {
                    // Waiting here while paused keeps wait times from being drawn during the pause
                    // menu.
                    while (gameController.currentGameState == GameController.gameState.pauseMenu)
                        yield return null;
                    // The window for each spawn runs from the previous upper bound to interval
                    // divided by remaining types. Example: a 60-second entry with 3 types draws 1
                    // to 19, giving 14; 14 minus the 6-second offset is 8, so 4 seconds pass
                    // before the zone opens and 4 more before the spawn. The next draw is 20 to
                    // 29, and the one after 30 to 59.
                    int interVal = e.EndTime - e.StartTime;
                    waitTime = UnityEngine.Random.Range(startRange, (interVal / pTs.Count));
                    startRange = (interVal / pTs.Count);
                    //Get waitntime
                    if (waitTime > timeOffset)
                        waitTime -= (timeOffset);
                    Debug.Log("pTs.Count : " + pTs.Count);
                    Debug.Log("Powerup will Spawn in " + waitTime + " Seconds.");
                    Debug.Log("Start Waiting At : " + (Time.time - gameController.startTime));

                    //Lets Give the pstablet option to see the tile coimg towards them
                    //To do it we have to divide the delayed by 2, because then only, they have opportunity to switch to correct lane
                    //And placed that block inside the Magnetic area.
                    if (waitTime > 5)
                    {
                        yield return new WaitForSeconds(waitTime / 2f);
                        isPowerUpZone = true;
                        waitTime /= 2;
                    }
                    else
                    {
                        isPowerUpZone = true;
                    }

                    //Wait for the while range for spawning powerups on the selected Cell Type
                    yield return new WaitForSeconds(waitTime);

                    if (_lastCreatedCell != null)
                    {

                        //Power ups should only spawn the Plane tile Cell and not on the Corners or junctions

                        //Do this cehck, while the last created cell type is  not the Plane Tile type == I_Tile Cell Type == 0
                        //That's all
                        if (_lastCreatedCell.type != RoadCell.cellType.I_Tile)
                        {
                            Debug.Log("This is not Good Cell type to Spawn powerup wait for some time");
                            // Waits frame by frame until the newest cell is a plain straight tile,
                            // so powerups never land on corners, junctions or obstacle tiles.
                            while (_lastCreatedCell.type != RoadCell.cellType.I_Tile)
                            {
                                yield return null;
                            }
                        }
                        // Each type is removed after it spawns, so the types of one entry appear
                        // once each in random order.
                        PowerupsController.PowerupType pT = pTs[UnityEngine.Random.Range(0, pTs.Count)];
                        Debug.Log("<<<<<<<<<-----------Spawning Powerups--------->>>>>>>>>  " + pT + " At " + GetCurrentTime(false));
                        Debug.Log("PowerupType" + pT);
                        PowerupsController.GetInstance().attachPowerupToCell(_lastCreatedCell, pT);
                        // The spawn counts toward gameController.numPowerupsProduced, is shown in
                        // the UIHandler text and is recorded with its pause-adjusted time.
                        gameController.numPowerupsProduced++;
                        UIHandler.Instance.powerupCollectedText.text += pT + "Spawn time : " + GetCurrentTime(false) + " | ";
                        AddSpawnTimeIntoTable(pT, GetCurrentTime(false));
                        isPowerUpSpawned = true;
                        Debug.LogError("GamePuased");
                        pTs.Remove(pT);
                    }
                    isPowerUpZone = false;
                }
                // Once every type has spawned, the coroutine waits until the game clock, counted
                // from gameController.startTime and including pauses, reaches the entry's EndTime;
                // if that time has passed it moves on at once.
                Debug.Log("Extra time after power spawn " + Mathf.Abs((e.EndTime) - GetCurrentTime(true)) + " Seconds.");
                if (GetCurrentTime(true) < e.EndTime)
                    yield return new WaitForSeconds(Mathf.Abs((e.EndTime) - GetCurrentTime(true)));
            }
            else
            {
                // Entries with no positive counts are skipped by waiting out their full interval.
                yield return new WaitForSeconds(e.EndTime - e.StartTime);
            }
        }
    }
    /// <summary>
    /// Seconds since gameController.startTime; passing false also subtracts UIHandler's paused
    /// duration.
    /// </summary>
    float GetCurrentTime(bool ignorePause = true)
    {
        if (ignorePause)
            return Time.time - gameController.startTime;
        else
            return Time.time - gameController.startTime - UIHandler.Instance.pausedDuration;
    }
    /// <summary>
    /// Records one spawn as a table entry whose start and end are the spawn time truncated to whole
    /// seconds, with a count of 1 for the spawned type.
    /// </summary>
    void AddSpawnTimeIntoTable(PowerupsController.PowerupType pT, float timeToAdd)
    {
        RunnerPowerUpTableEntry rte = new RunnerPowerUpTableEntry();
        rte.EndTime = (int)timeToAdd;
        rte.StartTime = (int)timeToAdd;
        switch (pT)
        {
            case PowerupsController.PowerupType.Rocket:
                rte.RocketCount = 1;
                break;
            case PowerupsController.PowerupType.Magnet:
                rte.MagnetCount = 1;
                break;
            case PowerupsController.PowerupType.X2XBooster:
                rte.X2BoosterCount = 1;
                break;
            case PowerupsController.PowerupType.Invisible:
                rte.HeartCount = 1;
                break;
        }
        powerUpTableEntries.Add(rte);
    }
    /// <summary>
    /// Picks in this order: one-shot duck or jump tiles asked for by the tutorial, plain straight
    /// cells around a powerup, then a uniform or weighted random type, falling back to I_Tile when
    /// canCreateCell rejects the pick.
    /// </summary>
    public RoadCell.cellType getRandomCellType()
    {
        if (UIHandler.Instance.tutorialEnabled)
        {
            if (UIHandler.canSpawnDuckTile)
            {
                UIHandler.canSpawnDuckTile = false;
                return RoadCell.cellType.I_Tile_Duck;
            }
            else if (UIHandler.canSpawnJumpTile)
            {
                UIHandler.canSpawnJumpTile = false;
                return RoadCell.cellType.I_Tile_Jump;
            }
        }
        if (isPowerUpZone || isPowerUpSpawned)
        {
            isPowerUpSpawned = false;
            return RoadCell.cellType.I_Tile;
        }

        int cellType = 0;
        if (!GlobalSettings.GetInstance().hasIncreasingDifficulty)
        {
            // Integer Random.Range excludes its upper bound, so picks run from 0 to _maxCellType
            // minus 1.
            cellType = UnityEngine.Random.Range(0, _maxCellType);
        }
        else
        {
            // Weighted pick over types 0.._maxCellType-1 using currentDifficulty as weights.
            // Example: weights [1, 3] give a total of 4; roll = 2.5 passes 1 and lands at 4, so
            // index 1 is chosen. When _maxCellType is -1 both loops are skipped and cellType stays
            // 0.
            float totalDifficulty = 0;
            for (int i = 0; i < _maxCellType; i++)
            {
                totalDifficulty += (currentDifficulty[i]);
            }
            float roll = UnityEngine.Random.Range(0, totalDifficulty);
            float runningTotal = 0;

            for (int i = 0; i < _maxCellType; i++)
            {
                runningTotal += (currentDifficulty[i]);
                if (roll <= runningTotal)
                {
                    cellType = i;
                    break;
                }
            }
        }

        // After one rejection the type becomes I_Tile, so later passes only recheck I_Tile; if
        // even that is rejected the loop gives up after _maxCellType*2+1 checks and the type is
        // returned anyway after a warning.
        int sentry = 0; 
        while (canCreateCell((RoadCell.cellType)cellType) == false && sentry <= _maxCellType * 2)
        {
            cellType = (int)RoadCell.cellType.I_Tile;
            sentry++;
        }

        if (canCreateCell((RoadCell.cellType)cellType) == false)
        {
            Debug.LogWarning("NO VALID CELL TYPE CAN BE CREATED!!");
        }

        return ((RoadCell.cellType)cellType);
    }

    /// <summary>
    /// A type is allowed only when the theme can fetch it and a free slot exists; corners and T
    /// tiles also need at least five cells since the last turn and no pending junction. Example:
    /// four cells since the last corner rejects both L_Tile and T_Tile.
    /// </summary>
    public bool canCreateCell(RoadCell.cellType cellType)
    {
        if (roadThemes[roadThemesIndex].canFetchTile(cellType) == false)
            return false;
        var free = _roadCells.Find(obj => obj.inUse == false);
        if (free == null)
            return false;

        if (cellType == RoadCell.cellType.T_Tile || cellType == RoadCell.cellType.L_Tile)
        {
            if (_createdCellsSinceLastCorner < 5)
                return false;
            if (_hasTCell)
                return false;
        }

        if (cellType == RoadCell.cellType.I_Tile_Switch && _hasTCell)
            return false;

        if (cellType == RoadCell.cellType.T_Tile)
        {
            // The theme decides whether its pools can supply both arms of a junction before one is
            // started.
            if (roadThemes[roadThemesIndex].hasEnoughCellsForTJunction(_maxCellType) == false)
            {
                Debug.LogError("Cannot create T-Junction - not enough free cells.");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds the cell, then optionally decorates it from one random roll: 0.2 or below adds an
    /// arch to any cell except corners and T tiles, while above 0.2 adds side decoration to any
    /// cell except duck tiles.
    /// </summary>
    public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir, bool createDeco)
    {
        createCell(cellType, cellDir);

        if (createDeco)
        {
            float _deco = UnityEngine.Random.Range(0f, 1.0f);
            // Arches come from the theme recorded on the cell, which is the theme the cell was
            // built with.
            if (_deco <= 0.2f &&
                _lastCreatedCell.type != RoadCell.cellType.L_Tile &&
                _lastCreatedCell.type != RoadCell.cellType.T_Tile &&
                roadThemes[_lastCreatedCell.roadThemesIndex].canFetchArch())
            {
                _newArch = roadThemes[_lastCreatedCell.roadThemesIndex].fetchArch();

                if (_newArch != null)
                {
                    _lastCreatedCell.decoArch = _newArch.prefabInstance;
                    _newArch.prefabInstance.transform.position = _lastCreatedCell.mesh.transform.position;
                    _newArch.prefabInstance.transform.rotation = _lastCreatedCell.getCellProgressRotation(0.1f, _lastCreatedCell.direction, _lastCreatedCell.direction);
                }
            }

            if (_deco > 0.2f &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Duck)
            {
                // The same pool index is reused for the mirrored piece, so both sides of a
                // straight cell match.
                var decoIndex = roadThemes[_lastCreatedCell.roadThemesIndex].getRandomDecoPoolIndex();
                _newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(decoIndex);

                if (_newDeco != null)
                {
                    _lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);

                    var position = RoadCell.getValidDecoDirection(_lastCreatedCell);
                    // Decorations sit 4.5 units to the side the cell reports and are turned by
                    // either 0 or 90 degrees.
                    _newDeco.prefabInstance.transform.position = _lastCreatedCell.position + (position * 4.5f);
                    _newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 2) * 90, 0f);

                    // make sure theres always a deco on both sides of an I_Tile (except duck)
                    if ((_lastCreatedCell.type != RoadCell.cellType.L_Tile) && (_lastCreatedCell.type != RoadCell.cellType.T_Tile) &&
                         (((position == Vector3.left) || (position == Vector3.right))))
                    {
                        _newDeco = roadThemes[_lastCreatedCell.roadThemesIndex].fetchDeco(decoIndex);

                        if (_newDeco != null)
                        {
                            _lastCreatedCell.decoObject.Add(_newDeco.prefabInstance);

                            // This branch runs only for left or right, so the expression always
                            // gives the opposite side, for example left yields right.
                            _newDeco.prefabInstance.transform.position = _lastCreatedCell.position +
                                ((((position == Vector3.left) || (position == Vector3.right)) ?
                                (position == Vector3.left ? Vector3.right : Vector3.left) : Vector3.zero) * 4.5f);
                            _newDeco.prefabInstance.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 2) * 90, 0f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Core cell builder: counters advance first, then respite, progression, buffer and conversion
    /// rules may replace the requested type and direction before the tile is fetched and placed in
    /// a free slot.
    /// </summary>
    public void createCell(RoadCell.cellType cellType, RoadCell.cellDirection cellDir)
    {
        _createdCells++;
        _totalCreatedCells++;
        _totalCellsSinceLastThemeChange++;

        // Respite continues the previous cell's heading, so _lastCreatedCell must already exist
        // here.
        if (_newThemeRespite > 0)
        {
            _newThemeRespite--;
            cellType = RoadCell.cellType.I_Tile;
            cellDir = _lastCreatedCell.direction;
        }
        // The progression rules below only apply to ordinary cells, once the initial straight run
        // is finished and no respite remains, and not to the arms of a junction being built.
        if (cellType != RoadCell.cellType.I_Tile_Tunnel &&
                 cellType != RoadCell.cellType.Opening_Tile &&
                 _newThemeRespite == 0 &&
                 numCellsToGen == 0 && _hasTCell == false)
        {
            // With numCellsPassedToAddCellType at 15, cell 13 is always forced straight, and cell
            // 14 only while _maxCellType is 12 or less, which clears the way just before an
            // unlock.
            if ((_createdCells == numCellsPassedToAddCellType - 2 ||
                (_createdCells == numCellsPassedToAddCellType - 1 &&
                 _maxCellType <= numCellsPassedToAddCellType - 3)))
            {
                cellType = RoadCell.cellType.I_Tile;
                cellDir = GetNextCellDirection(cellType);
            }

            if (alwaysITilesBetweenObstacles == true &&
                _lastCreatedCell != null &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile &&
                _hasTCell == false &&

                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Both_L &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Both_R &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Front_L &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Front_R &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_L &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_R &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Rear_L &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Rear_R &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Wide_L &&
                _lastCreatedCell.type != RoadCell.cellType.I_Tile_Half_Wide_R)
            {
                cellType = RoadCell.cellType.I_Tile;
                cellDir = GetNextCellDirection(cellType);
            }

            // On cell 15 the next type is unlocked and this cell becomes that type, so each new
            // obstacle appears right away; unlocking stops once _maxCellType reaches 16.
            if (_createdCells >= numCellsPassedToAddCellType && _maxCellType < 16)
            {
                _createdCells = 0;
                _maxCellType++;
                cellType = (RoadCell.cellType)_maxCellType;
                cellDir = GetNextCellDirection(cellType);
            }
        }

        // Relies on the enum order: types above I_Tile up to value 16, other than L_Tile, become
        // straight while the counter lasts; every other type still uses up one count.
        if (cellType > RoadCell.cellType.I_Tile && (int)cellType <= 16 && cellType != RoadCell.cellType.L_Tile)
        {
            if (_numITileConvert > 0)
            {
                _numITileConvert--;
                cellType = RoadCell.cellType.I_Tile;
            }
        }
        else if (_numITileConvert > 0)
        {
            _numITileConvert--;
        }

        _pI = roadThemes[roadThemesIndex].fetchTile(cellType);
        // A failed fetch returns after the counters above have already advanced.
        if (_pI == null)
        {
            Debug.LogWarning("Can Create Tile?" + canCreateCell(cellType));
            Debug.LogError("CreateCell FAIL: cannot fetch poolItem - " + cellType);
            return;
        }

        Vector3 _cellPosition = Vector3.zero;
        // The first cell since reset sits at the origin; cells after a T tile use the
        // branch-specific offset for their direction.
        if (_lastCreatedCell != null)
        {
            _cellPosition = RoadCell.GetRelativeMeshPosition(_lastCreatedCell);

            if (_lastCreatedCell.type == RoadCell.cellType.T_Tile)
            {
                _cellPosition = RoadCell.GetRelativeMeshPositionT(_lastCreatedCell, cellDir);
            }
        }

        // Takes the first slot with inUse false.
        _newCell = roadCells.Find(obj => obj.inUse == false);
        _newCell.initialise(_pI.prefabInstance, _cellPosition, cellDir, cellType, roadThemes[roadThemesIndex].subSet, _lastCreatedCell, roadThemesIndex);

        _lastCreatedCell = _newCell;

        // Tutorial steps 1 to 3 trigger on the first jump, duck and corner cell respectively.
        switch (_lastCreatedCell.type)
        {
            case RoadCell.cellType.I_Tile_Jump:
                {
                    RoadTutorialController.TriggerTutorialIfNotShownYet(1, RoadCell.cellDirection.north);
                }
                break;
            case RoadCell.cellType.I_Tile_Duck:
                {
                    RoadTutorialController.TriggerTutorialIfNotShownYet(2, RoadCell.cellDirection.north);
                }
                break;
            case RoadCell.cellType.L_Tile:
                {
                    if (RoadTutorialController.TriggerTutorialIfNotShownYet(3, cellDir))
                    {
                        if (GlobalSettings.GetInstance().hasIncreasingDifficulty)
                        {
                            _maxCellType = 17; // unlock all cells on first corner
                        }
                    }
                    if (RoadTutorialController.LastTutorialIndex != 3)
                    {
                        // increase itile count, next itile only should work to unlock next tutorials
                        _numITileConvert += 20;   // if we decrease by jst 1 with second corner, load of corners appear
                        StartCoroutine(RoadTutorialController.TriggerTutorialIfNotShowYetDelayed(4, RoadCell.cellDirection.north, 10));
                    }
                }
                break;
        }

        // end tutorial handling

        if (cellType != RoadCell.cellType.L_Tile && cellType != RoadCell.cellType.T_Tile)
        {
            _createdCellsSinceLastCorner++;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 1f) < numITileConvertChance)     // ho many I tiles are to be created after corner
                _numITileConvert = numITileConvert;

            _createdCellsSinceLastCorner = 0;
        }

        // A duck tile overrides any queued count with numITileBufferDuck.
        if (cellType == RoadCell.cellType.I_Tile_Duck &&
            bufferAfterDuck == true)
        {
            _numITileConvert = numITileBufferDuck;
        }

        // setupTJunction builds both arms at once by calling createCell recursively; _hasTCell
        // keeps those calls out of the progression rules.
        if (cellType == RoadCell.cellType.T_Tile)
        {
            setupTJunction(_newCell);
            Debug.Log("CREATED T JUNCTION");
        }

        // A switch tile flips the theme subset between A and B for every cell that follows.
        if (cellType == RoadCell.cellType.I_Tile_Switch)
        {
            roadThemes[roadThemesIndex].subSet = (roadThemes[roadThemesIndex].subSet == RoadTheme.roadThemeSubSet.A ?
                                                                                        RoadTheme.roadThemeSubSet.B :
                                                                                        RoadTheme.roadThemeSubSet.A);
        }
    }

    /// <summary>
    /// Frees every in-use slot that has been visited and is no longer current, except the given
    /// cell and its neighbours. Interior cells return to the tunnel pool, or to the active theme
    /// when the pool does not own their mesh; other cells return their tile to the theme they were
    /// built with and release their coins and powerup.
    /// </summary>
    public void releaseCells(RoadCell current)
    {
        for (int k = 0; k < _MAXCELLS; k++)
        {
            bool okToRelease = false;

            if (roadCells[k] == current)
                okToRelease = true;
            if (roadCells[k].isNeighbourOf(current))
                okToRelease = true;

            if (okToRelease == false)
            {
                if (roadCells[k].current == false &&
                    roadCells[k].visited == true &&
                    roadCells[k].inUse)
                {
                    if (roadCells[k].isTunnelInterior == true)
                    {
                        // Tunnel interior tiles come from the separate tunnel pool, or from the
                        // current theme after a switch.
                        IPoolItem item = _tilesTunnelInterior.items.Find(i => i.prefabInstance == roadCells[k].mesh);
                        if (item != null)
                            _tilesTunnelInterior.release(item);
                        else if (roadCells[k].mesh != null)
                            roadThemes[roadThemesIndex].releaseTile(roadCells[k]);
                    }
                    else
                    {
                        if (roadCells[k].mesh != null)
                            roadThemes[roadCells[k].roadThemesIndex].releaseTile(roadCells[k]);

                        if (roadCells[k].coinObject != null)
                            CoinsController.GetInstance().releaseCoins(roadCells[k]);

                        if (roadCells[k].powerupType != PowerupsController.PowerupType.NONE)
                        {
                            PowerupsController.GetInstance().resetPowerup(roadCells[k].powerupType);
                            roadCells[k].powerupType = PowerupsController.PowerupType.NONE;
                        }
                    }

                    roadCells[k].reset();
                }
            }
        }
    }

    /// <summary>
    /// Releases all of the active theme's tiles, then clears every slot, returning interior meshes
    /// to the tunnel pool and releasing coins and powerups; reset calls it before laying a new
    /// road.
    /// </summary>
    public void releaseAllCells()
    {
        roadThemes[roadThemesIndex].releaseAllTiles();

        for (int k = 0; k < _MAXCELLS; k++)
        {
            if (roadCells[k].isTunnelInterior == true)
            {
                IPoolItem item = _tilesTunnelInterior.items.Find(i => i.prefabInstance == roadCells[k].mesh);
                _tilesTunnelInterior.release(item);
            }
            else
            {
                if (roadCells[k].mesh)
                    roadThemes[roadCells[k].roadThemesIndex].releaseTile(roadCells[k]);

                if (roadCells[k].coinObject != null)
                    CoinsController.GetInstance().releaseCoins(roadCells[k]);

                if (roadCells[k].powerupType != PowerupsController.PowerupType.NONE)
                {
                    PowerupsController.GetInstance().resetPowerup(roadCells[k].powerupType);
                    roadCells[k].powerupType = PowerupsController.PowerupType.NONE;
                }
            }

            roadCells[k].reset();
        }
    }

    /// <summary>
    /// dir is the chosen branch: _lastCreatedCell moves to the far end of that arm so building
    /// resumes there, and every cell of the other arm is marked visited so releaseCells frees it.
    /// Example: choosing east continues from the east arm's end and retires the west arm.
    /// </summary>
    public void markBranchVisited(RoadCell Tcell, RoadCell.cellDirection dir)
    {
        _hasTCell = false;

        // find last created cell for branches
        if (dir == RoadCell.cellDirection.north)
        {
            traverseFindLast(Tcell.neighbourN, RoadCell.cellDirection.south);
        }
        if (dir == RoadCell.cellDirection.south)
        {
            traverseFindLast(Tcell.neighbourS, RoadCell.cellDirection.north);
        }
        if (dir == RoadCell.cellDirection.east)
        {
            traverseFindLast(Tcell.neighbourE, RoadCell.cellDirection.west);
        }
        if (dir == RoadCell.cellDirection.west)
        {
            traverseFindLast(Tcell.neighbourW, RoadCell.cellDirection.east);
        }

        // now traverse visited
        RoadCell.cellDirection tDir = RoadCell.getOppositeDirection(dir);

        if (tDir == RoadCell.cellDirection.north)
        {
            traverseVisitCells(Tcell.neighbourN, RoadCell.cellDirection.south);
        }
        if (tDir == RoadCell.cellDirection.south)
        {
            traverseVisitCells(Tcell.neighbourS, RoadCell.cellDirection.north);
        }
        if (tDir == RoadCell.cellDirection.east)
        {
            traverseVisitCells(Tcell.neighbourE, RoadCell.cellDirection.west);
        }
        if (tDir == RoadCell.cellDirection.west)
        {
            traverseVisitCells(Tcell.neighbourW, RoadCell.cellDirection.east);
        }
    }

    /// <summary>
    /// Depth-first walk along neighbour links that never steps back the way it came; on a linear
    /// arm _lastCreatedCell ends at the farthest cell, and the recursion is as deep as the arm is
    /// long.
    /// </summary>
    void traverseFindLast(RoadCell cell, RoadCell.cellDirection fromDir)
    {
        if (cell == null)
            return;

        _lastCreatedCell = cell;

        if (fromDir != RoadCell.cellDirection.north)
        {
            traverseFindLast(cell.neighbourN, RoadCell.cellDirection.south);
        }
        if (fromDir != RoadCell.cellDirection.south)
        {
            traverseFindLast(cell.neighbourS, RoadCell.cellDirection.north);
        }
        if (fromDir != RoadCell.cellDirection.east)
        {
            traverseFindLast(cell.neighbourE, RoadCell.cellDirection.west);
        }
        if (fromDir != RoadCell.cellDirection.west)
        {
            traverseFindLast(cell.neighbourW, RoadCell.cellDirection.east);
        }
    }

    /// <summary>
    /// Same walk as traverseFindLast, marking each cell visited instead.
    /// </summary>
    void traverseVisitCells(RoadCell cell, RoadCell.cellDirection fromDir)
    {
        if (cell == null)
            return;

        cell.visited = true;

        if (fromDir != RoadCell.cellDirection.north)
        {
            traverseVisitCells(cell.neighbourN, RoadCell.cellDirection.south);
        }
        if (fromDir != RoadCell.cellDirection.south)
        {
            traverseVisitCells(cell.neighbourS, RoadCell.cellDirection.north);
        }
        if (fromDir != RoadCell.cellDirection.east)
        {
            traverseVisitCells(cell.neighbourE, RoadCell.cellDirection.west);
        }
        if (fromDir != RoadCell.cellDirection.west)
        {
            traverseVisitCells(cell.neighbourW, RoadCell.cellDirection.east);
        }
    }

    /// <summary>
    /// Lays two arms of five cells from the junction, the left one first, each starting with a
    /// straight cell when possible and linked back to the junction by setTCellExit, with coins on
    /// every arm cell; _lastCreatedCell ends on the junction until markBranchVisited picks a
    /// branch.
    /// </summary>
    void setupTJunction(RoadCell junction)
    {
        _hasTCell = true;
        // ^ setting this before allowing any other creation

        _lastCreatedCell = junction; // we need to create cells from the junction back

        RoadCell.cellDirection dir = getDirectionAfterT_Left();
        _lastCreatedCell = junction;
        for (int i = 0; i < (5); i++)
        {
            if (canCreateCell(RoadCell.cellType.I_Tile) && i == 0)
                createCell(RoadCell.cellType.I_Tile, dir, (UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false));
            else
                createCell(getRandomCellType(), dir, (UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false));

            if (i == 0)
                setTCellExit(junction, _lastCreatedCell, dir);

            CoinsController.GetInstance().attachCoinsToCell(_lastCreatedCell);
        }

        _lastCreatedCell = junction;

        dir = getDirectionAfterT_Right();
        for (int i = 0; i < (5); i++)
        {
            if (canCreateCell(RoadCell.cellType.I_Tile) && i == 0)
                createCell(RoadCell.cellType.I_Tile, dir, (UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false));
            else
                createCell(getRandomCellType(), dir, (UnityEngine.Random.Range(0f, 1f) > 0.5f ? true : false));

            if (i == 0)
                setTCellExit(junction, _lastCreatedCell, dir);

            CoinsController.GetInstance().attachCoinsToCell(_lastCreatedCell);
        }

        _lastCreatedCell = junction;
    }

    /// <summary>
    /// Links the junction and the arm's first cell in both directions, only for the two side
    /// directions each T orientation allows; north_T and south_T accept east or west, east_T and
    /// west_T accept north or south, and other pairs leave links untouched.
    /// </summary>
    void setTCellExit(RoadCell junction, RoadCell neighbour, RoadCell.cellDirection dir)
    {
        switch (junction.direction)
        {
            case RoadCell.cellDirection.north_T:
                if (dir == RoadCell.cellDirection.east)
                {
                    junction.neighbourE = neighbour;
                    neighbour.neighbourW = junction;
                }
                if (dir == RoadCell.cellDirection.west)
                {
                    junction.neighbourW = neighbour;
                    neighbour.neighbourE = junction;
                }
                break;
            case RoadCell.cellDirection.south_T:
                if (dir == RoadCell.cellDirection.east)
                {
                    junction.neighbourE = neighbour;
                    neighbour.neighbourW = junction;
                }
                if (dir == RoadCell.cellDirection.west)
                {
                    junction.neighbourW = neighbour;
                    neighbour.neighbourE = junction;
                }
                break;
            case RoadCell.cellDirection.east_T:
                if (dir == RoadCell.cellDirection.north)
                {
                    junction.neighbourN = neighbour;
                    neighbour.neighbourS = junction;
                }
                if (dir == RoadCell.cellDirection.south)
                {
                    junction.neighbourS = neighbour;
                    neighbour.neighbourN = junction;
                }
                break;
            case RoadCell.cellDirection.west_T:
                if (dir == RoadCell.cellDirection.north)
                {
                    junction.neighbourN = neighbour;
                    neighbour.neighbourS = junction;
                }
                if (dir == RoadCell.cellDirection.south)
                {
                    junction.neighbourS = neighbour;
                    neighbour.neighbourN = junction;
                }
                break;
        }
    }

    /// <summary>
    /// Same direction rules as createRandomCell, used when createCell swaps in a new type; the T
    /// rule comes second, so it wins over the corner rule.
    /// </summary>
    RoadCell.cellDirection GetNextCellDirection(RoadCell.cellType cellType)
    {
        RoadCell.cellDirection _nextDir = _lastCreatedCell.direction;
        if (cellType == RoadCell.cellType.L_Tile)
        {
            _nextDir = getDirectionForCorner();
        }
        else if (_lastCreatedCell.type == RoadCell.cellType.L_Tile)
        {
            _nextDir = getDirectionAfterCorner();
        }

        if (cellType == RoadCell.cellType.T_Tile)
        {
            _nextDir = getDirectionForTBranch();
        }
        else if (_lastCreatedCell.type == RoadCell.cellType.T_Tile)
        {
            _nextDir = getDirectionAfterT_Random(_lastCreatedCell);
        }

        return _nextDir;
    }

    /// <summary>
    /// Turns left or right with equal chance from the current heading, where a corner whose name
    /// ends in a heading counts as that heading. Example: heading east or north_east gives
    /// east_north or east_south; any other direction leaves north.
    /// </summary>
    RoadCell.cellDirection getDirectionForCorner()
    {
        float _randomDir = UnityEngine.Random.Range(0f, 1f);
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north;

        if (_randomDir < 0.5f)
        {
            if (_lastCreatedCell.direction == RoadCell.cellDirection.north ||
                _lastCreatedCell.direction == RoadCell.cellDirection.east_north ||
                _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
                _nextDir = RoadCell.cellDirection.north_west;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.east ||
                _lastCreatedCell.direction == RoadCell.cellDirection.north_east ||
                _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
                _nextDir = RoadCell.cellDirection.east_north;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.south ||
                _lastCreatedCell.direction == RoadCell.cellDirection.east_south ||
                _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
                _nextDir = RoadCell.cellDirection.south_east;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.west ||
                _lastCreatedCell.direction == RoadCell.cellDirection.north_west ||
                _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
                _nextDir = RoadCell.cellDirection.west_south;
        }
        else
        {
            if (_lastCreatedCell.direction == RoadCell.cellDirection.north ||
                _lastCreatedCell.direction == RoadCell.cellDirection.east_north ||
                _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
                _nextDir = RoadCell.cellDirection.north_east;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.east ||
                _lastCreatedCell.direction == RoadCell.cellDirection.north_east ||
                _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
                _nextDir = RoadCell.cellDirection.east_south;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.south ||
                _lastCreatedCell.direction == RoadCell.cellDirection.east_south ||
                _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
                _nextDir = RoadCell.cellDirection.south_west;

            if (_lastCreatedCell.direction == RoadCell.cellDirection.west ||
                _lastCreatedCell.direction == RoadCell.cellDirection.north_west ||
                _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
                _nextDir = RoadCell.cellDirection.west_north;
        }

        return _nextDir;
    }

    /// <summary>
    /// The outgoing heading of a corner is the second part of its name, so east_north gives north
    /// and south_west gives west; any non-corner direction gives north.
    /// </summary>
    RoadCell.cellDirection getDirectionAfterCorner()
    {
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.east_north ||
                _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
            _nextDir = RoadCell.cellDirection.north;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.east_south ||
            _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
            _nextDir = RoadCell.cellDirection.south;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.north_east ||
            _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
            _nextDir = RoadCell.cellDirection.east;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.north_west ||
            _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
            _nextDir = RoadCell.cellDirection.west;

        return _nextDir;
    }

    /// <summary>
    /// Maps the current heading, including corners ending in it, to the matching T orientation,
    /// defaulting to north_T.
    /// </summary>
    RoadCell.cellDirection getDirectionForTBranch()
    {
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north_T;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.north ||
            _lastCreatedCell.direction == RoadCell.cellDirection.east_north ||
            _lastCreatedCell.direction == RoadCell.cellDirection.west_north)
            _nextDir = RoadCell.cellDirection.north_T;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.east ||
            _lastCreatedCell.direction == RoadCell.cellDirection.north_east ||
            _lastCreatedCell.direction == RoadCell.cellDirection.south_east)
            _nextDir = RoadCell.cellDirection.east_T;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.south ||
            _lastCreatedCell.direction == RoadCell.cellDirection.east_south ||
            _lastCreatedCell.direction == RoadCell.cellDirection.west_south)
            _nextDir = RoadCell.cellDirection.south_T;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.west ||
            _lastCreatedCell.direction == RoadCell.cellDirection.north_west ||
            _lastCreatedCell.direction == RoadCell.cellDirection.south_west)
            _nextDir = RoadCell.cellDirection.west_T;

        return _nextDir;
    }

    /// <summary>
    /// Chooses one of a T tile's two side branches with equal chance; non-T directions give north.
    /// </summary>
    public RoadCell.cellDirection getDirectionAfterT_Random(RoadCell cell)
    {
        float _randomBranch = UnityEngine.Random.Range(0, 1f);
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north;

        if (cell.direction == RoadCell.cellDirection.north_T)
            _nextDir = _randomBranch < 0.5f ? RoadCell.cellDirection.east : RoadCell.cellDirection.west;

        if (cell.direction == RoadCell.cellDirection.south_T)
            _nextDir = _randomBranch < 0.5f ? RoadCell.cellDirection.west : RoadCell.cellDirection.east;

        if (cell.direction == RoadCell.cellDirection.east_T)
            _nextDir = _randomBranch < 0.5f ? RoadCell.cellDirection.north : RoadCell.cellDirection.south;

        if (cell.direction == RoadCell.cellDirection.west_T)
            _nextDir = _randomBranch < 0.5f ? RoadCell.cellDirection.south : RoadCell.cellDirection.north;

        return _nextDir;
    }

    /// <summary>
    /// Left arm of each T orientation, for example west for north_T and south for west_T.
    /// </summary>
    RoadCell.cellDirection getDirectionAfterT_Left()
    {
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.north_T)
            _nextDir = RoadCell.cellDirection.west;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.south_T)
            _nextDir = RoadCell.cellDirection.east;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.east_T)
            _nextDir = RoadCell.cellDirection.north;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.west_T)
            _nextDir = RoadCell.cellDirection.south;

        return _nextDir;
    }

    /// <summary>
    /// Right arm, always opposite to getDirectionAfterT_Left, for example east for north_T.
    /// </summary>
    RoadCell.cellDirection getDirectionAfterT_Right()
    {
        RoadCell.cellDirection _nextDir = RoadCell.cellDirection.north;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.north_T)
            _nextDir = RoadCell.cellDirection.east;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.south_T)
            _nextDir = RoadCell.cellDirection.west;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.east_T)
            _nextDir = RoadCell.cellDirection.south;

        if (_lastCreatedCell.direction == RoadCell.cellDirection.west_T)
            _nextDir = RoadCell.cellDirection.north;

        return _nextDir;
    }

    /// <summary>
    /// During the tutorial, shows a message at fixed values of _createdCells (-20, -10, 0, 5, 10,
    /// 15); at 15 it ends the tutorial and stores the PlayerPrefs key that Start reads.
    /// </summary>
    void handleMessageCreation()
    {
        if (tutorialEnabled == true)
        {
            if (_createdCells == -20)
            {
                _lastCreatedCell.cellMessage = "Tilt your device Left to move the player Left";
                UIHandler.Instance.SetTutorial("Tilt your device Left to move the player Left", global::tutorialtype.swipeleft);
            }
            if (_createdCells == -10)
            {
                _lastCreatedCell.cellMessage = "Good job, now let's jump over this obstacles, swipe up to jump.";
                UIHandler.Instance.SetTutorial("Tilt your device Right to move the player Right", global::tutorialtype.swiperight);
            }
            if (_createdCells == 0)
            {
                _lastCreatedCell.cellMessage = "SWIPE UP TO JUMP OVER BOMBS!";
                UIHandler.Instance.SetTutorial("Swipe down to slide", global::tutorialtype.slidedown);
            }
            if (_createdCells == 5)
            {
                _lastCreatedCell.cellMessage = "SWIPE UP TO JUMP OVER GAPS!";
                UIHandler.Instance.SetTutorial("Swipe up to Jump", global::tutorialtype.jump);
            }
            if (_createdCells == 10)
            {
                _lastCreatedCell.cellMessage = "SWIPE DOWN TO SLIDE UNDER OBSTACLES!";
                UIHandler.Instance.SetTutorial("Jump through thr powerup to collect it", global::tutorialtype.powerup);
            }
            if (_createdCells == 15)
            {
                _lastCreatedCell.cellMessage = ((_lastCreatedCell.direction == RoadCell.cellDirection.north_east) ? "SWIPE LEFT TO MAKE A TURN!" : "SWIPE RIGHT TO MAKE A TURN!");
                UIHandler.Instance.SetTutorial("Time is ticking check the timer for availability", global::tutorialtype.powerupfill);
                PlayerPrefs.SetInt("isTuotorial", 1);
                tutorialEnabled = false;
            }
        }
    }

    /// <summary>
    /// Continues straight in the last cell's direction, using the new theme's interior tile when
    /// allowed and the tunnel pool otherwise; with no tile available it adds nothing.
    /// </summary>
    void createTunnelInteriorCell()
    {
        if (_useThemeTunnelInterior)
        {
            _pI = roadThemes[roadThemesIndex].fetchTile(RoadCell.cellType.I_Tile_TunnelInterior);
            if (_pI == null)
            {
                Debug.LogWarning("fetched null");
                _pI = _tilesTunnelInterior.fetch() as StaticModel_PoolItem;
            }
        }
        else
        {
            _pI = _tilesTunnelInterior.fetch() as StaticModel_PoolItem;
        }

        if (_pI == null)
            return;

        Vector3 _cellPosition = RoadCell.GetRelativeMeshPosition(_lastCreatedCell);
        _newCell = roadCells.Find(obj => obj.inUse == false);
        // Interior cells carry theme index -1: releaseCells returns them to the tunnel pool, or to
        // the current theme when they came from its own interior tile.
        _newCell.initialise(_pI.prefabInstance, _cellPosition, _lastCreatedCell.direction, RoadCell.cellType.I_Tile_TunnelInterior, RoadTheme.roadThemeSubSet.A, _lastCreatedCell, -1);
        _newCell.isTunnelInterior = true;

        _lastCreatedCell = _newCell;
    }

    /// <summary>
    /// Runs only while playing: it starts a tunnel once enough cells have passed, switches themes
    /// once the road holds only interior cells, and eases difficulty weights toward their end
    /// values.
    /// </summary>
    void updateThemeChange()
    {
        if (GameController.GetCurrentGameState() == GameController.gameState.playing)
        {
            if (themeChangeState == themeChangeStates.NONE &&
                totalCellsSinceLastThemeChange >= GlobalSettings.GetInstance().numCellsToSwitchTheme)
            {
                themeChangeState = themeChangeStates.createTunnelEntrance;
                switchTunnelCells();
            }

            if (themeChangeState == themeChangeStates.createTunnelInterior &&
                hasOnlyTunnelCells() == true)
            {
                if (OnSwitchThemeBegin != null)
                {
                    OnSwitchThemeBegin();
                }

                switchThemes();
                _useThemeTunnelInterior = true;
                StartCoroutine(finishThemeChange());
            }

            if (GlobalSettings.GetInstance().hasIncreasingDifficulty)
            {
                for (int i = 0; i < currentDifficulty.Length; i++)
                {
                    // The lerp factor is difficultyLerp times frame time times 0.001. Example:
                    // difficultyLerp 1 at 60 frames per second gives about 0.0000167 per frame, a
                    // very slow drift toward endDifficulty.
                    currentDifficulty[i] = Mathf.Lerp(currentDifficulty[i], GlobalSettings.GetInstance().endDifficulty[i],
                        GlobalSettings.GetInstance().difficultyLerp * Time.deltaTime * 0.001f);
                }
            }
        }
    }

    /// <summary>
    /// Called as the tunnel starts, while the outgoing theme is still active; its interior tile
    /// replaces the pool only if it has one, otherwise the previous pool is kept.
    /// </summary>
    void switchTunnelCells()
    {
        _useThemeTunnelInterior = false;

        GameObject go = roadThemes[roadThemesIndex].tileTunnelInterior;
        if (go != null)
        {
            _tilesTunnelInterior.destroy();
            _tilesTunnelInterior.initialise(10, go);
        }
    }

    /// <summary>
    /// Cell type whose difficulty values the c_ setters below write, used as an index into the
    /// difficulty arrays.
    /// </summary>
    public RoadCell.cellType _diffType;

    public void c_setDiffType(RoadCell.cellType type)
    {
        _diffType = type;
    }

    public void c_setDiffVal(int i)
    {
        // Writes the live weight directly; the next updateThemeChange frames keep easing it toward
        // endDifficulty.
        currentDifficulty[(int)_diffType] = i;
    }

    public void c_setDiffStartVal(int i)
    {
        // Start values are only copied into currentDifficulty by reset, so this takes effect on
        // the next run.
        GlobalSettings.GetInstance().startDifficulty[(int)_diffType] = i;
    }

    public void c_setDiffEndVal(int i)
    {
        GlobalSettings.GetInstance().endDifficulty[(int)_diffType] = i;
    }

    public void c_setDiffLerp(float lerp)
    {
        GlobalSettings.GetInstance().difficultyLerp = (lerp);
    }
}
