using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A look of the road: its tiles, arches and side decorations (each kept in a fixed-size pool
/// while the theme is in use), its music, skybox, background colour and floor. Tiles are listed
/// by cell type (index = (int)RoadCell.cellType); a type without a tile cannot be created in this
/// theme.
/// </summary>
[System.Serializable]
public class RoadTheme
{
    /// <summary>
    /// The two variants of the theme's tiles; a switch tile swaps between them.
    /// </summary>
    public enum roadThemeSubSet
    {
        A,
        B
    }

    public string themeName;
    public int themeIndex;
    public string BGM;
    public Texture t_skybox;
    public Color backGroundColor;
    public bool needShowFloor;
    public Material floorMaterial;
    public GameObject tileTunnelInterior;

    public List<GameObject> tiles = new List<GameObject>();
    public int tilesPerType = 8;
    public GameObject arch;
    public int numArches = 3;
    public List<GameObject> decos = new List<GameObject>();
    public int decosPerType = 6;

    public roadThemeSubSet subSet = roadThemeSubSet.A;

    bool _themeReady;
    Dictionary<RoadCell.cellType, StaticModel_Pool> _tilePools = new Dictionary<RoadCell.cellType, StaticModel_Pool>();
    StaticModel_Pool _archPool;
    List<StaticModel_Pool> _decoPools = new List<StaticModel_Pool>();

    public bool themeReady { get { return _themeReady; } }

    /// <summary>
    /// Makes the theme's pools. A theme switched to in the middle of a run keeps the subset it
    /// was left with; one made for a new run starts on subset A.
    /// </summary>
    public void createPools(bool isThemeSwitch)
    {
        cleanUp();
        if (!isThemeSwitch)
            subSet = roadThemeSubSet.A;

        for (int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i] == null)
                continue;
            StaticModel_Pool pool = new StaticModel_Pool();
            pool.initialise(tilesPerType, tiles[i]);
            _tilePools[(RoadCell.cellType)i] = pool;
        }

        if (arch != null)
        {
            _archPool = new StaticModel_Pool();
            _archPool.initialise(numArches, arch);
        }

        foreach (GameObject deco in decos)
        {
            if (deco == null)
                continue;
            StaticModel_Pool pool = new StaticModel_Pool();
            pool.initialise(decosPerType, deco);
            _decoPools.Add(pool);
        }

        _themeReady = true;
    }

    /// <summary>
    /// Destroys the pools and their instances; the theme is not ready until createPools again.
    /// </summary>
    public void cleanUp()
    {
        foreach (StaticModel_Pool pool in _tilePools.Values)
            pool.destroy();
        _tilePools.Clear();
        if (_archPool != null)
            _archPool.destroy();
        _archPool = null;
        foreach (StaticModel_Pool pool in _decoPools)
            pool.destroy();
        _decoPools.Clear();
        _themeReady = false;
    }

    public bool canFetchTile(RoadCell.cellType type)
    {
        StaticModel_Pool pool;
        return _tilePools.TryGetValue(type, out pool) && pool.itemsFree > 0;
    }

    public StaticModel_PoolItem fetchTile(RoadCell.cellType type)
    {
        StaticModel_Pool pool;
        if (!_tilePools.TryGetValue(type, out pool))
            return null;
        return pool.fetch() as StaticModel_PoolItem;
    }

    public bool canFetchArch()
    {
        return _archPool != null && _archPool.itemsFree > 0;
    }

    public StaticModel_PoolItem fetchArch()
    {
        return _archPool == null ? null : _archPool.fetch() as StaticModel_PoolItem;
    }

    /// <summary>
    /// A random decoration kind, or -1 when the theme has none.
    /// </summary>
    public int getRandomDecoPoolIndex()
    {
        return _decoPools.Count == 0 ? -1 : Random.Range(0, _decoPools.Count);
    }

    public StaticModel_PoolItem fetchDeco(int index)
    {
        if (index < 0 || index >= _decoPools.Count)
            return null;
        return _decoPools[index].fetch() as StaticModel_PoolItem;
    }

    /// <summary>
    /// A junction makes two arms of 5 cells at once: there must be 10 free tiles among the types
    /// that can come up (below maxCellType, and the plain tile), two of them plain for the arms'
    /// first cells.
    /// </summary>
    public bool hasEnoughCellsForTJunction(int maxCellType)
    {
        int free = 0;
        foreach (KeyValuePair<RoadCell.cellType, StaticModel_Pool> pair in _tilePools)
        {
            if (pair.Key == RoadCell.cellType.I_Tile || (int)pair.Key < maxCellType)
                free += pair.Value.itemsFree;
        }
        return free >= 10 && canFetchCount(RoadCell.cellType.I_Tile) >= 2;
    }

    int canFetchCount(RoadCell.cellType type)
    {
        StaticModel_Pool pool;
        return _tilePools.TryGetValue(type, out pool) ? pool.itemsFree : 0;
    }

    /// <summary>
    /// Gives the cell's tile, arch and decorations back to this theme's pools.
    /// </summary>
    public void releaseTile(RoadCell cell)
    {
        StaticModel_Pool pool;
        if (cell.mesh != null && _tilePools.TryGetValue(cell.type, out pool))
            releaseInstance(pool, cell.mesh);
        if (cell.decoArch != null && _archPool != null)
            releaseInstance(_archPool, cell.decoArch);
        foreach (GameObject deco in cell.decoObject)
        {
            foreach (StaticModel_Pool decoPool in _decoPools)
                if (releaseInstance(decoPool, deco))
                    break;
        }
        cell.mesh = null;
        cell.decoArch = null;
        cell.decoObject.Clear();
    }

    bool releaseInstance(StaticModel_Pool pool, GameObject instance)
    {
        IPoolItem item = pool.items.Find(i => i.prefabInstance == instance);
        if (item == null)
            return false;
        pool.release(item);
        return true;
    }

    public void releaseAllTiles()
    {
        foreach (StaticModel_Pool pool in _tilePools.Values)
            pool.releaseAll();
        if (_archPool != null)
            _archPool.releaseAll();
        foreach (StaticModel_Pool pool in _decoPools)
            pool.releaseAll();
    }
}
