/*
 * Keeps one pickup instance per powerup type (Rocket, Invisible, Magnet, X2XBooster) with a
 * matching in-use flag, and maps road cell types to tile pools. placePowerup sets the flag, moves
 * the instance and calls its PowerupController.init. resetPowerup clears the flag and parks the
 * instance at (0, 1000, 0). A pickup's own PowerupController calls powerupCollected, which resets
 * that type and raises the static PowerupEvent. Each GameController.OnPrepareRun resets all four
 * types, so a run starts with none placed.
 */
using UnityEngine;
using DG.Tweening;

public class PowerupsController : MonoBehaviour
{
    /// <summary>
    /// Static, so subscribers are not tied to one controller instance; it is raised only from
    /// powerupCollected.
    /// </summary>
    public static PowerupEventHandler PowerupEvent;
    /// <summary>
    /// Set in Awake; if several controllers exist, the latest Awake wins.
    /// </summary>
    private static PowerupsController _instance;


    public GameObject prefabBoost;
    public GameObject prefabInvisibilty;
    public GameObject prefabMagnet;
    public GameObject prefabMegaCoin;


    private GameObject _instanceBoost;
    private GameObject _instanceInvisibilty;
    private GameObject _instanceMagnet;
    private GameObject _instanceMegaCoin;


    /// <summary>
    /// One flag per placeable type. isActive reads them, and PowerupController skips movement and
    /// collection while its type's flag is false.
    /// </summary>
    private bool _inUse_Boost;
    private bool _inUse_CoinValue;
    private bool _inUse_Invisibility;
    private bool _inUse_Magnet;
    private bool _inUse_X2XBooster;

    /// <summary>
    /// Public and serialized, so if it is already set, Start skips its first reset.
    /// </summary>
    public bool initialized;

    public int poolInstanceCount;


    private StaticModel_Pool _staminaTiles_Switch;
    private StaticModel_Pool _staminaTiles_I;
    private StaticModel_Pool _staminaTiles_I_Half;
    private StaticModel_Pool _staminaTiles_I_Half_Front;
    private StaticModel_Pool _staminaTiles_I_Half_Rear;
    private StaticModel_Pool _staminaTiles_I_Half_Both;
    private StaticModel_Pool _staminaTiles_I_Half_Wide;
    private StaticModel_Pool _staminaTiles_I_Broken;
    private StaticModel_Pool _staminaTiles_I_Jump;
    private StaticModel_Pool _staminaTiles_I_JumpDuck;
    private StaticModel_Pool _staminaTiles_I_Duck;
    private StaticModel_Pool _staminaTiles_L;
    private StaticModel_Pool _staminaTiles_T;

    public StaticModel_Pool staminaTiles_Switch { get { return _staminaTiles_Switch; } }
    public StaticModel_Pool staminaTiles_I { get { return _staminaTiles_I; } }
    public StaticModel_Pool staminaTiles_I_Half { get { return _staminaTiles_I_Half; } }
    public StaticModel_Pool staminaTiles_I_Half_Front { get { return _staminaTiles_I_Half_Front; } }
    public StaticModel_Pool staminaTiles_I_Half_Rear { get { return _staminaTiles_I_Half_Rear; } }
    public StaticModel_Pool staminaTiles_I_Half_Both { get { return _staminaTiles_I_Half_Both; } }
    public StaticModel_Pool staminaTiles_I_Half_Wide { get { return _staminaTiles_I_Half_Wide; } }
    public StaticModel_Pool staminaTiles_I_Broken { get { return _staminaTiles_I_Broken; } }
    public StaticModel_Pool staminaTiles_I_Jump { get { return _staminaTiles_I_Jump; } }
    public StaticModel_Pool staminaTiles_I_JumpDuck { get { return _staminaTiles_I_JumpDuck; } }
    public StaticModel_Pool staminaTiles_I_Duck { get { return _staminaTiles_I_Duck; } }
    public StaticModel_Pool staminaTiles_L { get { return _staminaTiles_L; } }
    public StaticModel_Pool staminaTiles_T { get { return _staminaTiles_T; } }


    /// <summary>
    /// Logs an error but still returns null when no controller has woken.
    /// </summary>
    public static PowerupsController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("PowerupsController uninitialized");
        }

        return _instance;
    }

    // Use this for initialization
    void Awake()
    {
        _instance = this;
        // Subscribed here and removed in OnDestroy, so the static event never calls a destroyed
        // controller.
        addListeners();
    }

    void OnDestroy()
    {
        removeListeners();
    }

    void addListeners()
    {
        GameController.OnPrepareRun += onPrepareRun;
    }

    void removeListeners()
    {
        GameController.OnPrepareRun -= onPrepareRun;
    }

    void onPrepareRun()
    {
        // Clears any pickups left over from the previous run before a new one begins.
        reset();
    }

    // Called for every scene
    void Start()
    {
        if (!initialized)
        {
            reset();
            initialized = true;
        }

        // Each instance is created only when its prefab is assigned. A missing prefab leaves its
        // field null, and placePowerup and resetPowerup then skip that type and leave its flag
        // unchanged.
        if (prefabBoost != null)
        {
            _instanceBoost = Instantiate(prefabBoost);
            wakeMaterials(_instanceBoost);
        }

        if (prefabInvisibilty != null)
        {
            _instanceInvisibilty = Instantiate(prefabInvisibilty);
            wakeMaterials(_instanceInvisibilty);
        }

        if (prefabMagnet != null)
        {
            _instanceMagnet = Instantiate(prefabMagnet);
            wakeMaterials(_instanceMagnet);
        }

        if (prefabMegaCoin != null)
        {
            _instanceMegaCoin = Instantiate(prefabMegaCoin);
            wakeMaterials(_instanceMegaCoin);
        }

        createPools();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //cell = ref to data
    //mesh = ref to gameObject
    public void attachPowerupToCell(RoadCell cell, PowerupType pT)
    {
        // Placing only when the type is inactive keeps at most one pickup per type at a time; for
        // an active type, the cell gets no powerupType link. Types without a flag report active,
        // so they are never placed here.
        if (!isActive(pT))
        {
            Debug.Log("Placing Power Up");
            // The height is the cell mesh position plus 1 + playerJumpHeight; a mesh at y 0 with a
            // jump height of 2 puts the pickup at y 3.
            placePowerup(pT, cell.mesh.transform.position + Vector3.up * (1f + GlobalSettings.GetInstance().playerJumpHeight));
            cell.powerupType = pT; //convenient link
        }
    }

    public void powerupCollected(PowerupType pT, Vector3 worldPos, float value)
    {
        // Reset runs before the event is raised, so handlers already see the type as inactive.
        resetPowerup(pT);
        if (PowerupEvent != null) { PowerupEvent(pT, worldPos, value); }
    }

    public bool isActive(PowerupType pT)
    {
        if (pT == PowerupType.Rocket)
        {
            return (_inUse_Boost);
        }
        else if (pT == PowerupType.Invisible)
        {
            return (_inUse_Invisibility);
        }
        else if (pT == PowerupType.Magnet)
        {
            return (_inUse_Magnet);
        }
        else if (pT == PowerupType.X2XBooster)
        {
            return (_inUse_X2XBooster);
        }
        else
        {
            // CoinValue, NONE, ShortInvisible and Stamina have no flag and always report active.
            return (true);
        }
    }


    //reset special bonuses (tidy up)
    public void reset()
    {
        resetPowerup(PowerupType.Rocket);
        resetPowerup(PowerupType.Invisible);
        resetPowerup(PowerupType.Magnet);
        resetPowerup(PowerupType.X2XBooster);
    }

    /// <summary>
    /// Types without a case pass through the switch unchanged.
    /// </summary>
    public void resetPowerup(PowerupType pT)
    {
        switch (pT)
        {
            case PowerupType.Rocket:
                if (_instanceBoost != null)
                {
                    _inUse_Boost = false;
                    // Parking far above the play area hides the pickup without deactivating it, so
                    // its components keep running.
                    _instanceBoost.transform.position = new Vector3(0, 1000, 0);
                }
                break;
            case PowerupType.Invisible:
                if (_instanceInvisibilty != null)
                {
                    _inUse_Invisibility = false;
                    _instanceInvisibilty.transform.position = new Vector3(0, 1000, 0);
                }
                break;
            case PowerupType.Magnet:
                if (_instanceMagnet != null)
                {
                    _inUse_Magnet = false;
                    _instanceMagnet.transform.position = new Vector3(0, 1000, 0);
                }
                break;
            case PowerupType.X2XBooster:
                if (_instanceMegaCoin != null)
                {
                    _inUse_X2XBooster = false;
                    _instanceMegaCoin.transform.position = new Vector3(0, 1000, 0);
                }
                break;
        }
    }

    /// <summary>
    /// The position is set before init, so PowerupController.init sees the new spot. The instance
    /// must carry a PowerupController, or GetComponent returns null and the init call throws.
    /// </summary>
    public void placePowerup(PowerupType pT, Vector3 pos)
    {

        Debug.Log("Setting Position for power Up");

        switch (pT)
        {

            case PowerupType.Rocket:
                if (_instanceBoost != null)
                {
                    _inUse_Boost = true;
                    _instanceBoost.transform.position = pos;
                    _instanceBoost.GetComponent<PowerupController>().init();
                }
                break;

            case PowerupType.Invisible:
                if (_instanceInvisibilty != null)
                {
                    _inUse_Invisibility = true;
                    _instanceInvisibilty.transform.position = pos;
                    _instanceInvisibilty.GetComponent<PowerupController>().init();
                }
                break;
            case PowerupType.Magnet:
                if (_instanceMagnet != null)
                {
                    _inUse_Magnet = true;
                    _instanceMagnet.transform.position = pos;
                    _instanceMagnet.GetComponent<PowerupController>().init();
                }
                break;
            case PowerupType.X2XBooster:
                if (_instanceMegaCoin != null)
                {
                    _inUse_X2XBooster = true;
                    _instanceMegaCoin.transform.position = pos;
                    _instanceMegaCoin.GetComponent<PowerupController>().init();
                }
                break;
        }
    }



    private void wakeMaterials(GameObject obj)
    {
    }

    /// <summary>
    /// True only when the matching PlayerData count is above zero; every other type returns false.
    /// </summary>
    private bool isUnlocked(PowerupType pT)
    {
        if (pT == PowerupType.Rocket && PlayerData.powerupBoost > 0)
        {
            return (true);
        }
        else if (pT == PowerupType.Invisible && PlayerData.powerupInvisibility > 0)
        {
            return (true);
        }
        else if (pT == PowerupType.Magnet && PlayerData.powerupMagnet > 0)
        {
            return (true);
        }
        else if (pT == PowerupType.X2XBooster && PlayerData.powerupMegaCoin > 0)
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }


    public void createPools()
    {
    }

    /// <summary>
    /// Returns null both for a cell type with no pool and for a pool whose items are all in use;
    /// the cast passes null through.
    /// </summary>
    public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
        StaticModel_Pool pool = getPool(cellType);
        if (pool == null)
        {
            Debug.LogWarning("CANNOT FETCH POOL: " + cellType.ToString());
            return null;
        }

        return (StaticModel_PoolItem)pool.fetch();
    }

    StaticModel_Pool getPool(RoadCell.cellType cellType)
    {
        switch (cellType)
        {
            case RoadCell.cellType.I_Tile_Switch: return (staminaTiles_Switch);
            case RoadCell.cellType.I_Tile: return (staminaTiles_I);
            case RoadCell.cellType.I_Tile_Half_L: return (staminaTiles_I_Half);
            // Left and right variants share one pool; for example, I_Tile_Half_L and I_Tile_Half_R
            // both draw from staminaTiles_I_Half.
            case RoadCell.cellType.I_Tile_Half_R: return (staminaTiles_I_Half);
            case RoadCell.cellType.I_Tile_Half_Front_L: return (staminaTiles_I_Half_Front);
            case RoadCell.cellType.I_Tile_Half_Front_R: return (staminaTiles_I_Half_Front);
            case RoadCell.cellType.I_Tile_Half_Rear_L: return (staminaTiles_I_Half_Rear);
            case RoadCell.cellType.I_Tile_Half_Rear_R: return (staminaTiles_I_Half_Rear);
            case RoadCell.cellType.I_Tile_Half_Both_L: return (staminaTiles_I_Half_Both);
            case RoadCell.cellType.I_Tile_Half_Both_R: return (staminaTiles_I_Half_Both);
            case RoadCell.cellType.I_Tile_Half_Wide_L: return (staminaTiles_I_Half_Wide);
            case RoadCell.cellType.I_Tile_Half_Wide_R: return (staminaTiles_I_Half_Wide);
            case RoadCell.cellType.I_Tile_Broken: return (staminaTiles_I_Broken);
            case RoadCell.cellType.I_Tile_Jump: return (staminaTiles_I_Jump);
            case RoadCell.cellType.I_Tile_JumpDuck: return (staminaTiles_I_JumpDuck);
            case RoadCell.cellType.I_Tile_Duck: return (staminaTiles_I_Duck);
            case RoadCell.cellType.L_Tile: return (staminaTiles_L);
            case RoadCell.cellType.T_Tile: return (staminaTiles_T);
            // An unlisted cell type makes fetchTile log a warning and return null.
            default: return (null);
        }
    }




    //Add new enum types in here !!!
    public enum PowerupType
    {
        /// <summary>
        /// Unity serializes enum fields such as powerupType by their integer value, so adding new
        /// members at the end keeps existing inspector settings pointing at the same types.
        /// </summary>
        Rocket,
        Invisible,
        Magnet,
        X2XBooster,
        CoinValue,
        NONE,
        ShortInvisible,
        Stamina
    }

    /// <summary>
    /// worldPos is the pickup's position at collection, and value is that pickup's
    /// PowerupController.value.
    /// </summary>
    public delegate void PowerupEventHandler(PowerupType powerupType, Vector3 worldPos, float value);
}
