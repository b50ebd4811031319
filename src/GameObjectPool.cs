using System.Collections.Generic;
using UnityEngine;

//////////////////////////////////////////////////////////
/// <summary>
/// Object pool for GameObject prefabs
/// </summary>
public class GameObjectPool
{
    protected List<GameObject> pool = null;                 // list of instanctiate GameObjects
    /// <summary>
    /// The key is an instance ID and the value is its checkout order number. An object is free
    /// exactly when its ID is absent.
    /// </summary>
    protected Dictionary<int, int> checkedOut = null;       // list of checkout out Game Objects 
    protected int nextObjectIndex = 0;                      // index for the next GameObject to select
    protected GameObject prefab = null;                     // the prefab of the GameObject for this pool
    protected Transform parent = null;                      // the Parent XForm of the Pooled GameObjects
    /// <summary>
    /// Each checkout takes the next number, so the lowest value always marks the oldest checkout
    /// still out.
    /// </summary>
    protected int identifier = int.MinValue;
                                                            // unqiue identifier.  the lowest identifier is used in GetObject
                                                            //     GetObject returns the object after reseting the identifer
    public GameObjectPool(GameObject prefab)
    {
        // The list stays null until Preload or the first Instantiate creates it.
        this.pool = null;
        this.checkedOut = new Dictionary<int, int>();
        this.nextObjectIndex = 0;
        this.identifier = 0;
        this.prefab = prefab;
    }
    public GameObjectPool(GameObject prefab, int preloadCount)
    {
        this.prefab = prefab;
        Preload(preloadCount);

    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Get the number of pooled objects
    /// </summary>
    /// <returns>number of pooled objects</returns>
    public int GetCount()
    {
        return this.pool == null ? 0 : this.pool.Count;
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Get the number of free Pooled objects
    /// </summary>
    /// <returns>number of avialable pooled objects</returns>
    public int GetAvailableCount()
    {
        return this.pool == null ? 0 : this.pool.Count - this.checkedOut.Count;
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Check if an object is currently available
    /// </summary>
    /// <returns>true if an object is available, else false</returns>
    public bool IsAvailable()
    {
        if (pool == null)
        {
            return false;
        }
        return this.checkedOut.Count < this.pool.Count;
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Preload the object pool with a specified amount of gameobect
    /// </summary>
    /// <param name="preloadCount">number of objects to preload</param>
    public void Preload(int preloadCount)
    {
        // This replaces both the list and the checkout map, so objects held before are no longer
        // tracked by this pool.
        this.pool = new List<GameObject>(preloadCount);
        this.checkedOut = new Dictionary<int, int>(preloadCount);

        for (int i = 0; i < preloadCount; ++i)
        {
            GameObject obj = GameObject.Instantiate(this.prefab) as GameObject;

            // If an instantiate fails, the loop stops early and the pool holds fewer objects than
            // requested.
            if (obj == null)
            {
                Debug.LogError("Preload instantiate failed on " + this.prefab.name + " at index " + preloadCount + ".");
                break;
            }
            Utils.SetVisible(obj, false, true);
            obj.name += ", Pooled";
            this.pool.Add(obj);
        }
        this.nextObjectIndex = 0;
        this.identifier = 0;


    }
    //////////////////////////////////////////////////////////
    /// <summary>
    /// Preload the object pool with a specified amount of gameobect
    /// </summary>
    /// <param name="preloadCount">number of objects to preload</param>
    /// <param name="parentTrans">XForm of the parent for the pool</param>
    public void Preload(int preloadCount, Transform parentTrans)
    {
        this.pool = new List<GameObject>(preloadCount);
        this.checkedOut = new Dictionary<int, int>(preloadCount);

        for (int i = 0; i < preloadCount; ++i)
        {
            GameObject obj = GameObject.Instantiate(this.prefab) as GameObject;

            if (obj == null)
            {
                Debug.LogError("Preload instantiate failed on " + this.prefab.name + " at index " + preloadCount + ".");
                break;
            }
            Utils.SetVisible(obj, false, true);
            obj.transform.parent = parentTrans;
            // The parent is recorded only when at least one object is created, so a count of zero
            // leaves later objects unparented.
            this.parent = parentTrans;
            obj.name += ", Pooled";
            this.pool.Add(obj);
        }
        this.nextObjectIndex = 0;
        this.identifier = 0;

    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// If there are free objects, 
    /// Instantiate returns a game object if an free pooled object is available, otherwise
    /// a new pooled object is created and returns it
    /// </summary>
    /// <returns>An pooled GameObject, otherwise NULL</returns>
    public GameObject Instantiate()
    {
        // Only objects created here are renamed and parented below. Reused ones keep the ",
        // Pooled" name given when they were first created.
        bool isNewObject = false;

        // If the pool has been preloaded
        if (this.pool != null && this.pool.Count > 0)
        {
            // Start the search at the top of the pool
            if (nextObjectIndex == this.pool.Count)
            {
                // The index may equal Count after the last object was handed out, so it wraps
                // around to zero.
                nextObjectIndex = 0;
            }

            // Is the search index valid
            if (nextObjectIndex < this.pool.Count && nextObjectIndex >= 0)
            {
                // Is there an object available
                if (IsAvailable())
                {
                    // IsAvailable has confirmed at least one free object, so the round-robin scan
                    // from nextObjectIndex ends on a free slot.
                    int id = 0;
                    int startIndex = nextObjectIndex;
                    while (this.checkedOut.TryGetValue(pool[nextObjectIndex].GetInstanceID(), out id))
                    {
                        // Increment the search index
                        nextObjectIndex++;

                        // If i iterated through the full array
                        if (nextObjectIndex == startIndex)
                        {
                            Debug.LogError("Cannot find free object in Pool!");
                            return null;
                        }

                        // Check if I am at the end of the array
                        if (nextObjectIndex == this.pool.Count)
                        {
                            nextObjectIndex = 0;
                        }
                    }
                }
                else
                {
                    // Add a new instance to the pool
                    this.pool.Add(GameObject.Instantiate(this.prefab) as GameObject);

                    // Set the nextObject index to the last checked in element
                    nextObjectIndex = this.pool.Count - 1;
                    // With every object out, the pool grows by one and hands out the new object,
                    // so Instantiate never steals an object in use.
                    isNewObject = true;
                }
            }
            else
            {
                Debug.LogWarning("Parameter 'nextObjectIndex' is outside of pool's count!");
                return null;
            }


        }
        else
        {
            if (this.pool == null)
            {
                this.pool = new List<GameObject>();
            }

            // Add a new instance to the pool
            this.pool.Add(GameObject.Instantiate(this.prefab) as GameObject);

            // Set the nextObject index to the last checked in element
            nextObjectIndex = this.pool.Count - 1;
            isNewObject = true;

        }

        // If we found or created a game object
        GameObject obj = this.pool[nextObjectIndex];

        // only set this if this is a new object
        if (isNewObject)
        {
            // Set the name of the object so it's easier to identify in the hierarch
            obj.name += ", Pooled";

            if (this.parent != null)
            {
                obj.transform.parent = this.parent;
            }
        }

        Utils.SetVisible(obj, true, true);
        // Destroy strips the last six characters, the length of ": Used", so this suffix must be
        // the last thing added to the name. The checkout map's Add rejects an ID that is already
        // out.
        obj.name += ": Used";

        // Track the checkout and inferred index of the checkout
        this.checkedOut.Add(obj.GetInstanceID(), identifier++);

        // Increment the nextObject index
        nextObjectIndex++;

        // return the object to the calling function
        return obj;
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// If there is an available object, return it as a pooled object
    /// otherwise, find and return an active object as a new pooled object
    /// </summary>
    /// <returns>A pooled game object</returns>
    public GameObject GetObject()
    {
        // For example, with A, B and C out as 0, 1 and 2, A is taken and renumbered 3, so the next
        // steal takes B.
        if (IsAvailable())
        {
            return Instantiate();
        }
        else if (this.pool != null)
        {
            // find the first out object and reassign it
            int id = 0;
            // Unlike Instantiate, a stolen object is not shown or renamed again, and it stays
            // counted as checked out.
            int lowestIdentifierForCheckout = int.MaxValue;
            // loop through checked out objects.  Find the one with the lowest identifier (e.g. oldest checkout)
            foreach (KeyValuePair<int, int> keyIdPair in this.checkedOut)
            {
                if (keyIdPair.Value < lowestIdentifierForCheckout)
                {
                    lowestIdentifierForCheckout = keyIdPair.Value;
                    id = keyIdPair.Key;
                }
            }
            // update identifier.  this prevents the same object from being checkedout next time.
            checkedOut[id] = identifier++;

            // loop through the object pool to find the object with the id that we found above and return it.
            for (int i = 0; i < this.pool.Count; i++)
            {
                if (this.pool[i].GetInstanceID() == id)
                {
                    // The next scan starts just after the reassigned object.
                    this.nextObjectIndex = i + 1;
                    return this.pool[i];
                }
            }
            // hmmm... we didn't find it... so, return null
        }
        return null;
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Checkin a pooled object
    /// </summary>
    /// <param name="obj"></param>
    public void Destroy(GameObject obj)
    {
        int identifierCount = 0;
        // Objects that are not checked out are ignored, so checking one in twice has no effect.
        if (this.checkedOut.TryGetValue(obj.GetInstanceID(), out identifierCount))
        {
            this.checkedOut.Remove(obj.GetInstanceID());

            // Remove the ": Used" from the end of the string.  This makes it easier to cleanup on deinit.
            obj.name = obj.name.Substring(0, (obj.name.Length - 6));
            Utils.SetVisible(obj, false, true);
        }
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Destroy all the GameObjects in the pool.
    /// </summary>
    public void DestroyPool()
    {
        for (int i = 0; this.pool != null && i < this.pool.Count; i++)
        {
            GameObject.Destroy(this.pool[i]);
        }
    }

    //////////////////////////////////////////////////////////
    /// <summary>
    /// Reset the Pool.  Equivalent to Destroying all the game objects
    /// </summary>
    public void Reset()
    {
        // Objects stay in the pool, hidden and free for reuse. Only checked-out ones are touched.
        for (int i = 0; this.pool != null && i < this.pool.Count; i++)
        {
            this.Destroy(this.pool[i]);
        }
    }
}
