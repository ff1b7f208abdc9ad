/*
 * Places pooled coin sets on road cells and returns them to their pools. Each road cell type maps
 * to a primary StaticModel_Pool and an alternate one. attachCoinsToCell randomly decides whether a
 * cell gets coins and fetches an item from one of the two pools. It aligns the item with the cell
 * mesh, records it on cell.coinObject and picks which of three coin variants sits in place;
 * releaseCoins later uses cell.coinObject to find the owning pool. Coin pickups raise the
 * AudioSource pitch step by step, and Update restores it after a quiet spell.
 */
using System;
using UnityEngine;

public class CoinsController : MonoBehaviour
{
	public delegate void CoinControllerEventHandler();

	/// <summary>
	/// Raised once after each coin set is placed on a cell. It is static, so subscribers attach
	/// without a reference to this component, and the null check below it covers the case of no
	/// subscribers.
	/// </summary>
	public static CoinControllerEventHandler CoinControllerEvent;

	/// <summary>
	/// Read only by SetupCoinPrefab, for playerController.distanceTravelled, so it must be assigned
	/// whenever PowerupCoinsValue is between 1 and 5.
	/// </summary>
	public GameController gameController;

	/// <summary>
	/// Singleton reference set in Awake; if several instances exist, the last one to wake is the
	/// one returned.
	/// </summary>
	private static CoinsController _instance;

	public GameObject effect_coin;

	public AudioClip audioCoin;

	/// <summary>
	/// Size handed to initialise for every primary pool in createPools.
	/// </summary>
	public int poolInstanceCount;


	public GameObject glow;

	/// <summary>
	/// Coin layouts, one per road shape. Instances fetched from pools built from these need a
	/// CoinSetController and direct children named ONE, TWO and THREE, because attachCoinsToCell
	/// and SetupCoinPrefab look both up on every placed set.
	/// </summary>
	public GameObject coinTile_Switch;

	public GameObject coinTile_I;

	public GameObject coinTile_I_Half;

	public GameObject coinTile_I_Half_Front;

	public GameObject coinTile_I_Half_Rear;

	public GameObject coinTile_I_Half_Both;

	public GameObject coinTile_I_Half_Wide;

	public GameObject coinTile_I_Broken;

	public GameObject coinTile_I_Jump;

	public GameObject coinTile_I_JumpDuck;

	public GameObject coinTile_I_Duck;

	public GameObject coinTile_L;

	public GameObject coinTile_T;

	/// <summary>
	/// Primary pools, one per prefab above, built in createPools; until then getPool returns null
	/// for every cell type.
	/// </summary>
	private StaticModel_Pool _coinTiles_Switch;

	private StaticModel_Pool _coinTiles_I;

	private StaticModel_Pool _coinTiles_I_Half;

	private StaticModel_Pool _coinTiles_I_Half_Front;

	private StaticModel_Pool _coinTiles_I_Half_Rear;

	private StaticModel_Pool _coinTiles_I_Half_Both;

	private StaticModel_Pool _coinTiles_I_Half_Wide;

	private StaticModel_Pool _coinTiles_I_Broken;

	private StaticModel_Pool _coinTiles_I_Jump;

	private StaticModel_Pool _coinTiles_I_JumpDuck;

	private StaticModel_Pool _coinTiles_I_Duck;

	private StaticModel_Pool _coinTiles_L;

	private StaticModel_Pool _coinTiles_T;

	/// <summary>
	/// Read-only accessors over the primary pools; getPool goes through these rather than the
	/// fields.
	/// </summary>
	public StaticModel_Pool coinTiles_Switch
	{
		get
		{
			return this._coinTiles_Switch;
		}
	}

	public StaticModel_Pool coinTiles_I
	{
		get
		{
			return this._coinTiles_I;
		}
	}

	public StaticModel_Pool coinTiles_I_Half
	{
		get
		{
			return this._coinTiles_I_Half;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Front
	{
		get
		{
			return this._coinTiles_I_Half_Front;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Rear
	{
		get
		{
			return this._coinTiles_I_Half_Rear;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Both
	{
		get
		{
			return this._coinTiles_I_Half_Both;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Wide
	{
		get
		{
			return this._coinTiles_I_Half_Wide;
		}
	}

	public StaticModel_Pool coinTiles_I_Broken
	{
		get
		{
			return this._coinTiles_I_Broken;
		}
	}

	public StaticModel_Pool coinTiles_I_Jump
	{
		get
		{
			return this._coinTiles_I_Jump;
		}
	}

	public StaticModel_Pool coinTiles_I_JumpDuck
	{
		get
		{
			return this._coinTiles_I_JumpDuck;
		}
	}

	public StaticModel_Pool coinTiles_I_Duck
	{
		get
		{
			return this._coinTiles_I_Duck;
		}
	}

	public StaticModel_Pool coinTiles_L
	{
		get
		{
			return this._coinTiles_L;
		}
	}

	public StaticModel_Pool coinTiles_T
	{
		get
		{
			return this._coinTiles_T;
		}
	}


	/// <summary>
	/// Alternate pools read by getPoolAlternate. attachCoinsToCell chooses between primary and
	/// alternate only when the alternate is non-null, and releaseCoins searches them when an item
	/// is not in the primary pool.
	/// </summary>
	private StaticModel_Pool _coinTiles_Switch_2;

	private StaticModel_Pool _coinTiles_I_2;

	private StaticModel_Pool _coinTiles_I_Half_2;

	private StaticModel_Pool _coinTiles_I_Half_Front_2;

	private StaticModel_Pool _coinTiles_I_Half_Rear_2;

	private StaticModel_Pool _coinTiles_I_Half_Both_2;

	private StaticModel_Pool _coinTiles_I_Half_Wide_2;

	private StaticModel_Pool _coinTiles_I_Broken_2;

	private StaticModel_Pool _coinTiles_I_Jump_2;

	private StaticModel_Pool _coinTiles_I_JumpDuck_2;

	private StaticModel_Pool _coinTiles_I_Duck_2;

	private StaticModel_Pool _coinTiles_L_2;

	private StaticModel_Pool _coinTiles_T_2;

	public StaticModel_Pool coinTiles_Switch_2
	{
		get
		{
			return this._coinTiles_Switch_2;
		}
	}

	public StaticModel_Pool coinTiles_I_2
	{
		get
		{
			return this._coinTiles_I_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_2
	{
		get
		{
			return this._coinTiles_I_Half_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Front_2
	{
		get
		{
			return this._coinTiles_I_Half_Front_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Rear_2
	{
		get
		{
			return this._coinTiles_I_Half_Rear_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Both_2
	{
		get
		{
			return this._coinTiles_I_Half_Both_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Half_Wide_2
	{
		get
		{
			return this._coinTiles_I_Half_Wide_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Broken_2
	{
		get
		{
			return this._coinTiles_I_Broken_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Jump_2
	{
		get
		{
			return this._coinTiles_I_Jump_2;
		}
	}

	public StaticModel_Pool coinTiles_I_JumpDuck_2
	{
		get
		{
			return this._coinTiles_I_JumpDuck_2;
		}
	}

	public StaticModel_Pool coinTiles_I_Duck_2
	{
		get
		{
			return this._coinTiles_I_Duck_2;
		}
	}

	public StaticModel_Pool coinTiles_L_2
	{
		get
		{
			return this._coinTiles_L_2;
		}
	}

	public StaticModel_Pool coinTiles_T_2
	{
		get
		{
			return this._coinTiles_T_2;
		}
    }


    /// <summary>
    /// Seconds left before the pickup pitch returns to 1. Each pickup sets it to 0.7 and Update
    /// counts it down; zero or less means no reset is pending.
    /// </summary>
    private float _coinPitchReset = 0;


    /// <summary>
    /// Returns the instance set in Awake; if no CoinsController has woken yet it logs an error and
    /// still returns null.
    /// </summary>
    public static CoinsController GetInstance ()
	{
		if (CoinsController._instance == null) {
			Debug.LogError ("CoinsController uninitialized");
		}
		return CoinsController._instance;
	}

	/// <summary>
	/// Set in Awake rather than Start so that Start methods of other components can already call
	/// GetInstance.
	/// </summary>
	private void Awake ()
	{
		CoinsController._instance = this;
	}

	/// <summary>
	/// Loads the pickup clip, builds the primary pools, then subscribes to the two static events
	/// that OnDestroy removes again.
	/// </summary>
	private void Start ()
	{
		audioCoin = AudioContainer.getAudioClip("game_get_coin");
		createPools();

		CoinController.CoinEvent += coinEvent;

        PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
    }

    private void onSoundVolumeChanged(float volume)
    {
    }

    /// <summary>
    /// Both events are static, so without unsubscribing they would keep calling handlers on this
    /// destroyed component.
    /// </summary>
    private void OnDestroy ()
    {
        CoinController.CoinEvent -= coinEvent;
        PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
    }

    /// <summary>
    /// Counts the timer down by frame time and resets the pitch only on the frame it crosses from
    /// positive to zero or below, e.g. 0.7 s after the last pickup if no other pickup follows.
    /// </summary>
    private void Update ()
	{
        if (_coinPitchReset > 0)
        {
            _coinPitchReset -= Time.deltaTime;

            if (_coinPitchReset <= 0)
            {
                GetComponent<AudioSource>().pitch = 1;
            }
        }
    }

    /// <summary>
    /// Gives a cell a coin set with about 55 percent probability, since the roll must exceed 0.45.
    /// Cell types with no primary pool get nothing, and CoinControllerEvent fires only when a set
    /// was actually placed.
    /// </summary>
    public void attachCoinsToCell (RoadCell cell)
    {
        if (UnityEngine.Random.Range (0.0f, 1f) > 0.45f)
        {
            bool fetchedFromAlternate = false;

            StaticModel_PoolItem spawnCoin = null;

            // Only logs; the branch below handles a null alternate by using the primary pool.
            if (getPoolAlternate(cell.type) == null)
            {
                Debug.LogWarning("alternate null, " + cell.type);
            }

            if (getPoolAlternate(cell.type) != null)
            {
                // With an alternate pool available, each of the two pools is chosen with equal
                // chance.
                if (UnityEngine.Random.value < 0.5f)
                {
                    spawnCoin = fetchTile(cell.type);
                }
                else
                {
                    spawnCoin = fetchTileAlternate(cell.type);
                    fetchedFromAlternate = true;
                }
            }
            else
            {
                spawnCoin = fetchTile(cell.type);
            }

            // fetchTile returns null for cell types without a primary pool, leaving the cell
            // without coins.
            if (spawnCoin != null)
            {
                spawnCoin.SetRenderers(spawnCoin.prefabInstance, true);
                // releaseCoins matches pool items against this reference, so it must be the pooled
                // prefabInstance itself.
                cell.coinObject = spawnCoin.prefabInstance;

                // The cell mesh's world position is also the point SetupCoinPrefab uses for the
                // visible variant.
                spawnCoin.prefabInstance.transform.position = cell.mesh.transform.position;

                // Uses the same orientation RoadCell gives its mesh, from direction, type and
                // roadThemeSubSet, so the layout lines up with the road piece.
                spawnCoin.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction, cell.type, cell.roadThemeSubSet);

                // Hands the cell to every coin in the set; a pooled object without a
                // CoinSetController makes this throw.
                spawnCoin.prefabInstance.GetComponent<CoinSetController>().init(cell);

                // Must follow the positioning above, because the variants are placed relative to
                // the set's current world position.
                SetupCoinPrefab(spawnCoin.prefabInstance);

                if (CoinControllerEvent != null)
                {
                    CoinControllerEvent();
                }

                if (cell.type == RoadCell.cellType.I_Tile && fetchedFromAlternate == false && UnityEngine.Random.Range(0.0f, 1f) > 0.5f)
                {
                    if (UnityEngine.Random.Range(0.0f, 1f) > 0.5f)
                        spawnCoin.prefabInstance.transform.Translate(Vector3.left * 0.35f);
                    else
                        spawnCoin.prefabInstance.transform.Translate(Vector3.right * 0.35f);
                }
            }
        }
    }

	/// <summary>
	/// Returns the set recorded on cell.coinObject to whichever pool holds it. The primary pool is
	/// searched first, then the alternate; if neither holds a match nothing is released. The cell
	/// type needs a primary pool, since its items list is read without a null check.
	/// </summary>
	public void releaseCoins (RoadCell cell)
	{
        StaticModel_Pool pool = getPool(cell.type);

        // Linear search over the pool's items, comparing each prefabInstance by reference with the
        // object attachCoinsToCell stored on the cell.
        IPoolItem pi = pool.items.Find(delegate (IPoolItem i) { return i.prefabInstance == cell.coinObject; });

        // Not found in the primary pool, so the set may have come from the alternate pool.
        if (pi == null)
        {
            pool = getPoolAlternate(cell.type);

            if (pool != null)
            {
                pi = pool.items.Find(delegate (IPoolItem i) { return i.prefabInstance == cell.coinObject; });
            }
        }

        // pool is reassigned only when the primary search fails, so it always names the pool the
        // match came from; when the alternate is null, pi stays null and release is skipped.
        if (pi != null)
        {
            pool.release(pi);
        }
    }


    /// <summary>
    /// Pairs each primary pool with its prefab and poolInstanceCount; it runs from Start, before
    /// any cell can fetch coins.
    /// </summary>
    public void createPools()
    {
        _coinTiles_Switch = new StaticModel_Pool();
        _coinTiles_Switch.initialise(poolInstanceCount, coinTile_Switch);

        _coinTiles_I = new StaticModel_Pool();
        _coinTiles_I.initialise(poolInstanceCount, coinTile_I);

        _coinTiles_I_Half = new StaticModel_Pool();
        _coinTiles_I_Half.initialise(poolInstanceCount, coinTile_I_Half);

        _coinTiles_I_Half_Front = new StaticModel_Pool();
        _coinTiles_I_Half_Front.initialise(poolInstanceCount, coinTile_I_Half_Front);

        _coinTiles_I_Half_Rear = new StaticModel_Pool();
        _coinTiles_I_Half_Rear.initialise(poolInstanceCount, coinTile_I_Half_Rear);

        _coinTiles_I_Half_Both = new StaticModel_Pool();
        _coinTiles_I_Half_Both.initialise(poolInstanceCount, coinTile_I_Half_Both);

        _coinTiles_I_Half_Wide = new StaticModel_Pool();
        _coinTiles_I_Half_Wide.initialise(poolInstanceCount, coinTile_I_Half_Wide);

        _coinTiles_I_Broken = new StaticModel_Pool();
        _coinTiles_I_Broken.initialise(poolInstanceCount, coinTile_I_Broken);

        _coinTiles_I_Jump = new StaticModel_Pool();
        _coinTiles_I_Jump.initialise(poolInstanceCount, coinTile_I_Jump);

        _coinTiles_I_JumpDuck = new StaticModel_Pool();
        _coinTiles_I_JumpDuck.initialise(poolInstanceCount, coinTile_I_JumpDuck);

        _coinTiles_I_Duck = new StaticModel_Pool();
        _coinTiles_I_Duck.initialise(poolInstanceCount, coinTile_I_Duck);

        _coinTiles_L = new StaticModel_Pool();
        _coinTiles_L.initialise(poolInstanceCount, coinTile_L);

        _coinTiles_T = new StaticModel_Pool();
        _coinTiles_T.initialise(poolInstanceCount, coinTile_T);
    }


    /// <summary>
    /// Takes the next item from the cell type's primary pool; unknown types log a warning and yield
    /// null, which attachCoinsToCell treats as no coins.
    /// </summary>
    public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
        StaticModel_Pool pool = getPool(cellType);

        if (pool == null)
        {
            Debug.LogWarning("CANNOT FETCH POOL: " + cellType);
            return null;
        }

        return (StaticModel_PoolItem)pool.fetch();
    }

    /// <summary>
    /// Same as fetchTile for the alternate pool, but returns null without logging;
    /// attachCoinsToCell logs a missing alternate itself.
    /// </summary>
    public StaticModel_PoolItem fetchTileAlternate(RoadCell.cellType cellType)
    {
        StaticModel_Pool pool = getPoolAlternate(cellType);

        if (pool == null)
        {
            return null;
        }

        return (StaticModel_PoolItem)pool.fetch();
    }


    /// <summary>
    /// Maps eighteen cell types onto thirteen pools: the L and R variant of each half-tile type
    /// share one pool, so both sides use the same prefab and differ only by the rotation applied in
    /// attachCoinsToCell.
    /// </summary>
    private StaticModel_Pool getPool(RoadCell.cellType cellType)
    {
        switch (cellType)
        {
            case RoadCell.cellType.I_Tile_Switch:
                return this.coinTiles_Switch;
            case RoadCell.cellType.I_Tile:
                return this.coinTiles_I;

            case RoadCell.cellType.I_Tile_Half_L:
                return this.coinTiles_I_Half;

            case RoadCell.cellType.I_Tile_Half_R:
                return this.coinTiles_I_Half;

            case RoadCell.cellType.I_Tile_Half_Front_L:
                return this.coinTiles_I_Half_Front;

            case RoadCell.cellType.I_Tile_Half_Front_R:
                return this.coinTiles_I_Half_Front;

            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return this.coinTiles_I_Half_Rear;

            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return this.coinTiles_I_Half_Rear;

            case RoadCell.cellType.I_Tile_Half_Both_L:
                return this.coinTiles_I_Half_Both;

            case RoadCell.cellType.I_Tile_Half_Both_R:
                return this.coinTiles_I_Half_Both;

            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return this.coinTiles_I_Half_Wide;

            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return this.coinTiles_I_Half_Wide;

            case RoadCell.cellType.I_Tile_Broken:
                return this.coinTiles_I_Broken;

            case RoadCell.cellType.I_Tile_Jump:
                return this.coinTiles_I_Jump;

            case RoadCell.cellType.I_Tile_JumpDuck:
                return this.coinTiles_I_JumpDuck;

            case RoadCell.cellType.I_Tile_Duck:
                return this.coinTiles_I_Duck;

            case RoadCell.cellType.L_Tile:
                return this.coinTiles_L;
            case RoadCell.cellType.T_Tile:
                return this.coinTiles_T;
            // Any other cell type has no coin layout, which callers read as no coins for the cell.
            default:
                return null;
        }
    }

    /// <summary>
    /// Same mapping as getPool over the _2 pools; a null result makes attachCoinsToCell use the
    /// primary pool and releaseCoins skip its second search.
    /// </summary>
    private StaticModel_Pool getPoolAlternate(RoadCell.cellType cellType)
    {
        switch (cellType)
        {
            case RoadCell.cellType.I_Tile_Switch:
                return this.coinTiles_Switch_2;
            case RoadCell.cellType.I_Tile:
                return this.coinTiles_I_2;

            case RoadCell.cellType.I_Tile_Half_L:
                return this.coinTiles_I_Half_2;

            case RoadCell.cellType.I_Tile_Half_R:
                return this.coinTiles_I_Half_2;

            case RoadCell.cellType.I_Tile_Half_Front_L:
                return this.coinTiles_I_Half_Front_2;

            case RoadCell.cellType.I_Tile_Half_Front_R:
                return this.coinTiles_I_Half_Front_2;

            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return this.coinTiles_I_Half_Rear_2;

            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return this.coinTiles_I_Half_Rear_2;

            case RoadCell.cellType.I_Tile_Half_Both_L:
                return this.coinTiles_I_Half_Both_2;

            case RoadCell.cellType.I_Tile_Half_Both_R:
                return this.coinTiles_I_Half_Both_2;

            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return this.coinTiles_I_Half_Wide_2;

            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return this.coinTiles_I_Half_Wide_2;

            case RoadCell.cellType.I_Tile_Broken:
                return this.coinTiles_I_Broken_2;

            case RoadCell.cellType.I_Tile_Jump:
                return this.coinTiles_I_Jump_2;

            case RoadCell.cellType.I_Tile_JumpDuck:
                return this.coinTiles_I_JumpDuck_2;

            case RoadCell.cellType.I_Tile_Duck:
                return this.coinTiles_I_Duck_2;

            case RoadCell.cellType.L_Tile:
                return this.coinTiles_L_2;
            case RoadCell.cellType.T_Tile:
                return this.coinTiles_T_2;
            default:
                return null;
        }
    }

   

    /// <summary>
    /// Puts one of the children ONE, TWO and THREE at the set's position and moves the other two
    /// 100 units below it. The choice depends on GameController.PowerupCoinsValue and the player's
    /// distanceTravelled, with higher values reaching TWO and THREE at shorter distances. Values
    /// outside 0 to 5 match no case, so the children keep their current offsets.
    /// </summary>
    private void SetupCoinPrefab(GameObject coinObject)
    {
        // Transform.Find searches direct children by name, so a missing child makes .gameObject
        // throw a NullReferenceException.
        GameObject collectable_1 = coinObject.transform.Find("ONE").gameObject;
        GameObject collectable_2 = coinObject.transform.Find("TWO").gameObject;
        GameObject collectable_3 = coinObject.transform.Find("THREE").gameObject;

        // Thresholds: 1 shows TWO from 1500; 2 from 1000; 3 shows TWO from 1000 and THREE from
        // 3000; 4 TWO from 1000 and THREE from 2500; 5 TWO from 1000 and THREE from 2000. E.g.
        // value 4 at 1800 fails the 2500 test, passes 1000 and shows TWO.
        switch(GameController.PowerupCoinsValue)
        {
            // Value 0 shows ONE at any distance.
            case 0:
                collectable_1.transform.position = coinObject.transform.position;
                collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                break;
            case 1:
                if(gameController.playerController.distanceTravelled >= 1500)
                { 
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                else
                {
                    collectable_1.transform.position = coinObject.transform.position;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                break;
            case 2:
                if (gameController.playerController.distanceTravelled >= 1000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                else
                {
                    collectable_1.transform.position = coinObject.transform.position;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                break;
            case 3:
                // The higher threshold is tested first; with the 1000 test first, every distance
                // of 1000 or more would show TWO and THREE could never appear.
                if (gameController.playerController.distanceTravelled >= 3000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position;
                }
                else if (gameController.playerController.distanceTravelled >= 1000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                else
                {
                    collectable_1.transform.position = coinObject.transform.position;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                break;
            case 4:
                if (gameController.playerController.distanceTravelled >= 2500)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position;
                }
                else if (gameController.playerController.distanceTravelled >= 1000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                else
                {
                    collectable_1.transform.position = coinObject.transform.position;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                break;
            case 5:
                if (gameController.playerController.distanceTravelled >= 2000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position;
                }
                else if (gameController.playerController.distanceTravelled >= 1000)
                {
                    collectable_1.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_2.transform.position = coinObject.transform.position;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                else
                {
                    collectable_1.transform.position = coinObject.transform.position;
                    collectable_2.transform.position = coinObject.transform.position + Vector3.down * 100;
                    collectable_3.transform.position = coinObject.transform.position + Vector3.down * 100;
                }
                break;
        }
    }

    /// <summary>
    /// Runs on every coin pickup. Each one restarts the 0.7 s timer and raises the pitch by 0.05
    /// while below 3, so a quick streak climbs 1.0, 1.05, 1.10, e.g. 1.5 after ten pickups, until
    /// Update restores 1 after a pause.
    /// </summary>
    public void coinEvent (CoinController.CoinValue coinValue, Vector3 worldPos)
    {
        _coinPitchReset = 0.7f;
        GetComponent<AudioSource>().clip = audioCoin;
        // Once the pitch reaches 3, further pickups leave it where it is until the timer resets
        // it.
        if (GetComponent<AudioSource>().pitch < 3)
        {
            GetComponent<AudioSource>().pitch += 0.05f;
        }
        // PlayOneShot does not cut off a clip already playing, so rapid pickups overlap, each at
        // the pitch set just above.
        GetComponent<AudioSource>().PlayOneShot(audioCoin);
    }
}
