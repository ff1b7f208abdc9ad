/*
 * Holds one pool of bomb tile models per road cell shape and hands out pooled items by
 * RoadCell.cellType. The single instance registers itself in Awake and is reached through
 * GetInstance; the pools are built in Start from the inspector prefabs, each with
 * poolInstanceCount entries. fetchTile maps a cell type to its pool through getPool and returns an
 * item from that pool, with the left and right variants of a half tile drawing from one shared
 * pool.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BombsController : MonoBehaviour
{

    /// <summary>
    /// Set by the latest Awake, so if several BombsController objects exist, the last one to wake
    /// is the one returned.
    /// </summary>
    static BombsController _instance; //use getinstance() for singelton
    /// <summary>
    /// Number of items each of the thirteen pools is created with in createPools.
    /// </summary>
    public int poolInstanceCount;

    /// <summary>
    /// Prefabs set in the inspector; each one seeds the pool of the matching name in createPools.
    /// </summary>
    public GameObject bombTile_Switch;
    public GameObject bombTile_I;
    public GameObject bombTile_I_Half;
    public GameObject bombTile_I_Half_Front;
    public GameObject bombTile_I_Half_Rear;
    public GameObject bombTile_I_Half_Both;
    public GameObject bombTile_I_Half_Wide;
    public GameObject bombTile_I_Broken;
    public GameObject bombTile_I_Jump;
    public GameObject bombTile_I_JumpDuck;
    public GameObject bombTile_I_Duck;
    public GameObject bombTile_L;
    public GameObject bombTile_T;

    /// <summary>
    /// Null until createPools runs in Start, so a fetch made earlier, for example from another
    /// object's Awake, finds no pool.
    /// </summary>
    private StaticModel_Pool _bombTiles_Switch;
    private StaticModel_Pool _bombTiles_I;
    private StaticModel_Pool _bombTiles_I_Half;
    private StaticModel_Pool _bombTiles_I_Half_Front;
    private StaticModel_Pool _bombTiles_I_Half_Rear;
    private StaticModel_Pool _bombTiles_I_Half_Both;
    private StaticModel_Pool _bombTiles_I_Half_Wide;
    private StaticModel_Pool _bombTiles_I_Broken;
    private StaticModel_Pool _bombTiles_I_Jump;
    private StaticModel_Pool _bombTiles_I_JumpDuck;
    private StaticModel_Pool _bombTiles_I_Duck;
    private StaticModel_Pool _bombTiles_L;
    private StaticModel_Pool _bombTiles_T;

    /// <summary>
    /// Read-only access to the pools; they change only when createPools is called again.
    /// </summary>
    public StaticModel_Pool bombTiles_Switch
    {
        get { return _bombTiles_Switch; }
    }

    public StaticModel_Pool bombTiles_I
    {
        get { return _bombTiles_I; }
    }

    public StaticModel_Pool bombTiles_I_Half
    {
        get { return _bombTiles_I_Half; }
    }

    public StaticModel_Pool bombTiles_I_Half_Front
    {
        get { return _bombTiles_I_Half_Front; }
    }

    public StaticModel_Pool bombTiles_I_Half_Rear
    {
        get { return _bombTiles_I_Half_Rear; }
    }

    public StaticModel_Pool bombTiles_I_Half_Both
    {
        get { return _bombTiles_I_Half_Both; }
    }

    public StaticModel_Pool bombTiles_I_Half_Wide
    {
        get { return _bombTiles_I_Half_Wide; }
    }

    public StaticModel_Pool bombTiles_I_Broken
    {
        get { return _bombTiles_I_Broken; }
    }

    public StaticModel_Pool bombTiles_I_Jump
    {
        get { return _bombTiles_I_Jump; }
    }

    public StaticModel_Pool bombTiles_I_JumpDuck
    {
        get { return _bombTiles_I_JumpDuck; }
    }

    public StaticModel_Pool bombTiles_I_Duck
    {
        get { return _bombTiles_I_Duck; }
    }

    public StaticModel_Pool bombTiles_L
    {
        get { return _bombTiles_L; }
    }

    public StaticModel_Pool bombTiles_T
    {
        get { return _bombTiles_T; }
    }

    /// <summary>
    /// Logs an error when no instance has woken yet but still returns null, so callers must not
    /// rely on the log to stop them.
    /// </summary>
    public static BombsController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("BombsController uninitialized");
        }
        return _instance;
    }

    // Awake is called even before Start
    void Awake()
    {
        // Assigned in Awake rather than Start so other scripts can call GetInstance from their own
        // Start.
        _instance = this;

    }
    void Start()
    {
        createPools();

    }
    void Update()
    {

    }

    /// <summary>
    /// Public, so it can be called again; each call builds new pools and replaces the references to
    /// the old ones.
    /// </summary>
    public void createPools()
    {
        _bombTiles_Switch = new StaticModel_Pool();
        _bombTiles_Switch.initialise(poolInstanceCount, bombTile_Switch);

        _bombTiles_I = new StaticModel_Pool();
        _bombTiles_I.initialise(poolInstanceCount,
                                bombTile_I);

        _bombTiles_I_Half = new StaticModel_Pool();
        _bombTiles_I_Half.initialise(poolInstanceCount,
                                     bombTile_I_Half);

        _bombTiles_I_Half_Front = new StaticModel_Pool();
        _bombTiles_I_Half_Front.initialise(poolInstanceCount,
                                           bombTile_I_Half_Front);

        _bombTiles_I_Half_Rear = new StaticModel_Pool();
        _bombTiles_I_Half_Rear.initialise(poolInstanceCount,
                                          bombTile_I_Half_Rear);

        _bombTiles_I_Half_Both = new StaticModel_Pool();
        _bombTiles_I_Half_Both.initialise(poolInstanceCount,
                                          bombTile_I_Half_Both);

        _bombTiles_I_Half_Wide = new StaticModel_Pool();
        _bombTiles_I_Half_Wide.initialise(poolInstanceCount,
                                          bombTile_I_Half_Wide);

        _bombTiles_I_Broken = new StaticModel_Pool();
        _bombTiles_I_Broken.initialise(poolInstanceCount,
                                      bombTile_I_Broken);

        _bombTiles_I_Jump = new StaticModel_Pool();
        _bombTiles_I_Jump.initialise(poolInstanceCount,
                                     bombTile_I_Jump);

        _bombTiles_I_JumpDuck = new StaticModel_Pool();
        _bombTiles_I_JumpDuck.initialise(poolInstanceCount,
                                         bombTile_I_JumpDuck);

        _bombTiles_I_Duck = new StaticModel_Pool();
        _bombTiles_I_Duck.initialise(poolInstanceCount,
                                     bombTile_I_Duck);

        _bombTiles_L = new StaticModel_Pool();
        _bombTiles_L.initialise(poolInstanceCount,
                                bombTile_L);

        _bombTiles_T = new StaticModel_Pool();
        _bombTiles_T.initialise(poolInstanceCount,
                                bombTile_T);
    }

    public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
        // The explicit cast assumes the pool returns a StaticModel_PoolItem; any other type throws
        // InvalidCastException.
        return (StaticModel_PoolItem)getPool(cellType).fetch();
    }

    private StaticModel_Pool getPool(RoadCell.cellType cellType)
    {
        // Half tiles come in _L and _R cell types but share one pool per shape, so one prefab
        // serves both sides; I_Tile_Half_Front_L and I_Tile_Half_Front_R both fetch from
        // bombTiles_I_Half_Front.
        switch (cellType)
        {
            case RoadCell.cellType.I_Tile_Switch:
                return bombTiles_Switch;
            case RoadCell.cellType.I_Tile:
                return bombTiles_I;  
            case RoadCell.cellType.I_Tile_Half_L:
                return bombTiles_I_Half;          
            case RoadCell.cellType.I_Tile_Half_R:
                return bombTiles_I_Half;
            case RoadCell.cellType.I_Tile_Half_Front_L:
                return bombTiles_I_Half_Front;
            case RoadCell.cellType.I_Tile_Half_Front_R:
                return bombTiles_I_Half_Front;
            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return bombTiles_I_Half_Rear;
            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return bombTiles_I_Half_Rear; 
            case RoadCell.cellType.I_Tile_Half_Both_L:
                return bombTiles_I_Half_Both;
            case RoadCell.cellType.I_Tile_Half_Both_R:
                return bombTiles_I_Half_Both; 
            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return bombTiles_I_Half_Wide;
            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return bombTiles_I_Half_Wide;
            case RoadCell.cellType.I_Tile_Broken:
                return bombTiles_I_Broken; 
            case RoadCell.cellType.I_Tile_Jump:
                return bombTiles_I_Jump; 
            case RoadCell.cellType.I_Tile_JumpDuck:
                return bombTiles_I_JumpDuck;
            case RoadCell.cellType.I_Tile_Duck:
                return bombTiles_I_Duck; 
            case RoadCell.cellType.L_Tile:
                return bombTiles_L;   
            case RoadCell.cellType.T_Tile:
                return bombTiles_T; 
        }

        // Any cell type not listed ends here; fetchTile calls fetch on the result directly, so it
        // needs one of the listed types.
        return null;
    }

}
