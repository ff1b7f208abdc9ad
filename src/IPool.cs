using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of prefab instances made once and handed out and taken back (Pool.cs implements it).
/// </summary>
public interface IPool
{
    GameObject prefab { get; }
    List<IPoolItem> items { get; }
    int itemsMax { get; }
    int itemsFree { get; }
    int itemsUsed { get; }

    void initialise(int maxItems, GameObject prefab);
    void destroy();
    IPoolItem fetch();
    void release(int index);
    void release(IPoolItem item);
    void releaseAll();
}

/// <summary>
/// One instance of a pool's prefab and whether it is handed out.
/// </summary>
public interface IPoolItem
{
    GameObject prefabInstance { get; }
    bool inUse { get; set; }

    void initialise(GameObject prefab);
    void destroy();
    void reset();
}
