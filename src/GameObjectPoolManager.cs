/*
 * Keeps one GameObjectPool per prefab in a dictionary, shared through a single lazily created
 * instance, and forwards each call to the pool keyed by the given prefab. A prefab must be
 * registered with AddPool before Preload, Instantiate, GetObject or Destroy can reach its pool.
 * For an unregistered prefab, Preload and Destroy log a warning, Instantiate and GetObject return
 * null, and IsAvailable returns false. Reset forwards to every registered pool.
 */
using System.Collections.Generic;

/// <summary>
/// manages object pools
/// </summary>
public class GameObjectPoolManager
{
    /// <summary>
    /// Protected, so outside code obtains the shared instance through GetPoolManager.
    /// </summary>
    protected GameObjectPoolManager()
    {
        this.pools = new Dictionary<UnityEngine.GameObject, GameObjectPool>();
    }
    private static GameObjectPoolManager poolManager;
    /// <summary>
    /// Keyed by the prefab object itself, so each distinct prefab reference has its own pool.
    /// </summary>
    protected Dictionary<UnityEngine.GameObject, GameObjectPool> pools;

    public static GameObjectPoolManager GetPoolManager()
    {
        if (poolManager == null)
        {
            poolManager = new GameObjectPoolManager();
        }
        return poolManager;
    }

    public void AddPool(UnityEngine.GameObject prefab)
    {
        // check if pool exists.
        GameObjectPool pool = null;
        // A prefab that is already registered keeps its existing pool; without this check,
        // Dictionary.Add would throw on the duplicate key.
        if (pools.TryGetValue(prefab, out pool))
        {
            return;
        }

        // add pool
        pools.Add(prefab, new GameObjectPool(prefab));
    }

    public GameObjectPool GetPool(UnityEngine.GameObject prefab)
    {
        GameObjectPool pool = null;
        // TryGetValue leaves pool null when the prefab is missing; GameObjectGenerator relies on
        // that null to fall back to GameObject.Instantiate.
        pools.TryGetValue(prefab, out pool);
        return pool;
    }

    public bool IsAvailable(UnityEngine.GameObject prefab)
    {
        // check if pool exists
        GameObjectPool pool = null;
        if (pools.TryGetValue(prefab, out pool))
        {
            return pool.IsAvailable();
        }
        return false;
    }

    public void Preload(UnityEngine.GameObject prefab, int preloadCount)
    {
        // check if pool exists
        GameObjectPool pool = null;
        if (pools.TryGetValue(prefab, out pool))
        {
            // The pool's Preload replaces its list and checkout record with new ones holding
            // preloadCount fresh hidden instances.
            pool.Preload(preloadCount);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Cannot find pool of specified prefab type");
        }
    }

    public void Preload(UnityEngine.GameObject prefab, int preloadCount, UnityEngine.Transform parent)
    {
        // check if pool exists
        GameObjectPool pool = null;
        if (pools.TryGetValue(prefab, out pool))
        {
            // The new instances are parented under parent, and the pool keeps that parent for
            // objects it adds later.
            pool.Preload(preloadCount, parent);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Cannot find pool of specified prefab type");
        }
    }

    public UnityEngine.GameObject Instantiate(UnityEngine.GameObject prefab)
    {
        // check if pool exists
        GameObjectPool pool = null;
        // The pool reuses a free object or grows by one new instance.
        if (pools.TryGetValue(prefab, out pool))
        {
            // return it
            return pool.Instantiate();
        }
        // else, return null
        return null;
    }

    public UnityEngine.GameObject GetObject(UnityEngine.GameObject prefab)
    {
        // check if pool exists
        GameObjectPool pool = null;
        // When nothing is free, the pool hands back its oldest checked-out object, still active.
        if (pools.TryGetValue(prefab, out pool))
        {
            // return it
            return pool.GetObject();
        }
        // else, return null
        return null;
    }

    public void Destroy(UnityEngine.GameObject prefab, UnityEngine.GameObject obj)
    {
        // check if pool exists
        GameObjectPool pool = null;
        // obj must be checked out of this prefab's pool; otherwise the pool ignores it.
        if (pools.TryGetValue(prefab, out pool))
        {
            pool.Destroy(obj);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Cannot find pool of specified prefab type");
        }
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Reset the Pool.  Equivalent to Destroying all the game objects
    /// </summary>
    public void Reset()
    {
        // Each pool checks in and hides all its objects but keeps them for reuse.
        foreach (KeyValuePair<UnityEngine.GameObject, GameObjectPool> p in this.pools)
        {
            p.Value.Reset();
        }
    }
}
