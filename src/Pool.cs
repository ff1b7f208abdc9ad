/*
 * Pools pre-built scene objects so they can be handed out and taken back instead of being created
 * and destroyed. Pool keeps a list of items, each wrapping one instantiated GameObject and an
 * inUse flag. fetch hands out the first free item, and release calls that item's reset; after
 * either, the free count is recounted from the flags. PoolItem.reset clears the flag and parks the
 * object at (0, 1000, 0). StaticModel_Pool fills its list in initialise and adds SetActive
 * toggling on top, so its items are active only between fetch and release.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Pool : IPool
{
    protected  GameObject  _prefab;
    protected  List<IPoolItem> _items;
    protected  int  _itemsMax;
    private    int  _itemsFree;

    public GameObject prefab { get { return (_prefab); } }
    public List<IPoolItem> items { get { return (_items); } }
    public int itemsMax { get { return (_itemsMax); } }
    public int itemsFree { get { return (_itemsFree); } }
    /// <summary>
    /// Derived from the cached free count: with itemsMax 10 and itemsFree 7 this reports 3.
    /// </summary>
    public int itemsUsed { get { return (_itemsMax - _itemsFree); } }

    /// <summary>
    /// Only sets up the empty list and the counters, so subclasses must add the items themselves,
    /// and itemsFree starts at maxItems before any item exists.
    /// </summary>
    public virtual void initialise(int maxItems, GameObject prefab)
    {
        _itemsMax = maxItems;
        _itemsFree = maxItems;
        _items = new List<IPoolItem>(_itemsMax);
        _prefab = prefab;
    }


    /// <summary>
    /// Leaves _items null, so no other member may be called on this pool afterwards.
    /// </summary>
    public virtual void destroy()
    {
        foreach (IPoolItem item in _items) { item.destroy(); }
        _items = null;
    }


    /// <summary>
    /// Scans in list order for the first item whose flag is false. For example, with item 0 in use
    /// and item 1 free, item 1 is marked, itemsFree is recounted and item 1 is returned. Returns
    /// null when every item is in use or the list is empty.
    /// </summary>
    public virtual IPoolItem fetch()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (!(_items[i].inUse))
            {
                _items[i].inUse = true;
                _itemsFree = _items.FindAll(delegate (IPoolItem obj) { return !(obj.inUse); }).Count;
                return (_items[i]);
            }
        }
        return (null);
    }


    /// <summary>
    /// index must lie inside the list, or the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public virtual void release(int index)
    {
        _items[index].reset();
        _itemsFree = _items.FindAll(delegate (IPoolItem obj) { return !(obj.inUse); }).Count;
    }


    public virtual void release(IPoolItem item)
    {
        if (item != null)
        {
            item.reset();
            _itemsFree = _items.FindAll(delegate (IPoolItem obj) { return !(obj.inUse); }).Count;
        }
        else
        {
            Debug.LogWarning("Item to be released is null");
        }
    }


    public virtual void releaseAll()
    {
        foreach (IPoolItem item in _items) { item.reset(); }
        // Sets the count straight to itemsMax instead of counting flags, which matches only while
        // the list holds exactly itemsMax items, as StaticModel_Pool.initialise makes it do.
        _itemsFree = _itemsMax;
    }

}


public abstract class PoolItem : IPoolItem
{
    private GameObject _prefabInstance;
    private bool _inUse;


    public GameObject prefabInstance { get { return (_prefabInstance); } }
    public bool inUse
    {
        get { return (_inUse); }
        set
        {
            _inUse = value;
            // Clearing the flag through this setter also parks the object. PoolItem.reset writes
            // the field directly, so the setter does not recurse.
            if (!_inUse) { reset(); }
        }
    }


    public virtual void initialise(GameObject prefab)
    {
        // Each item owns its own copy of the prefab, created at the origin with no rotation.
        _prefabInstance = MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        wakeMaterials(_prefabInstance);
    }


    public virtual void destroy()
    {
        GameObject.Destroy(_prefabInstance);
    }


    public virtual void reset()
    {
        _inUse = false;
        _prefabInstance.transform.position = new Vector3(0, 1000, 0);
    }
    /// <summary>
    /// Walks obj and all its descendants depth-first, setting enabled on each Renderer found; an
    /// object without one is skipped, but its children are still visited.
    /// </summary>
    public void SetRenderers(GameObject obj, bool state)
    {        

        if (obj.GetComponent<Renderer>() != null) // if there is no renderer skip
        {
            obj.GetComponent<Renderer>().enabled = state;
        }        

        foreach (Transform child in obj.transform)
        {
            SetRenderers(child.gameObject, state);
        }
    }

    private void wakeMaterials(GameObject obj)
    {
    }

}

//  To create a minimal IPool implementation can use these classes
public class StaticModel_Pool : Pool
{

    //This Pool is a little different to the others. For a given scene 
    //we can setup these GameObjects and just use them whenever we need to render them

    public StaticModel_Pool() { }


    public override void initialise(int maxItems, GameObject prefab)
    {
        // Must run first, because base creates _items, which the loop below fills.
        base.initialise(maxItems, prefab);

        for (int i = 0; i < _itemsMax; i++)
        {
            StaticModel_PoolItem item = new StaticModel_PoolItem();
            item.initialise(prefab);

            GameObject poolParentObj;
            //hold tiles in a parent object in scene.
            if ((poolParentObj = GameObject.FindGameObjectWithTag("PoolItemParent"))!=null)
                item.prefabInstance.transform.parent = poolParentObj.transform;

            item.prefabInstance.SetActive(false);
            
            _items.Add(item);
        }

        // Deactivates and parks every item and leaves itemsFree equal to itemsMax, so the pool
        // starts fully free.
        releaseAll(); //kind of like setting items to inUse==False (but this way we move all of the items far away)
    }

    public override IPoolItem fetch()
    {
        IPoolItem item = base.fetch();
        // Activates the object only when an item was found; a null from an exhausted pool passes
        // through to the caller.
        if (item != null)
            item.prefabInstance.SetActive(true);


        return item;
    }

    public override void release(IPoolItem item)
    {
        // Deactivated before base.release parks it, so the move is never drawn.
        if (item != null)
            item.prefabInstance.SetActive(false);

        base.release(item);
    }

    public override void release(int index)
    {
        if (_items[index] != null)
            _items[index].prefabInstance.SetActive(false);

        base.release(index);
    }

    public override void releaseAll()
    {
        foreach (IPoolItem item in _items)
        {
            if (item != null)
                item.prefabInstance.SetActive(false);

        }
        base.releaseAll();
    }

}

//  To create a minimal IPoolItem implementation can use these classes

public class StaticModel_PoolItem : PoolItem
{

    public StaticModel_PoolItem() { }


    public override void initialise(GameObject prefab)
    {
        base.initialise(prefab);
    }
}
