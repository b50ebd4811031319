/*
 * Fills the pool with collectable prefabs at start and keeps visible child paths stocked each
 * frame. Start creates one pool per entry in prefabDataList, preloads preloadAmount instances
 * under the shared collectables group, and gathers child CollectablePath components sorted by x
 * position. Update then asks each visible path to add pickups until it is complete or an add
 * fails, and a path that fails is tried again on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

// A script for instantiating all collectable prefabs into a prepopulated pool
public class CollectablePathPoolController : GameScript
{
    [System.Serializable]
    public class PrefabData {
        public GameObject prefab;
        public GameObjectPool pool;
        public int preloadAmount;
    }

    public List<PrefabData> prefabDataList;

    private List<CollectablePath> collectPaths;
    public List<CollectablePath> CollectPaths { get { return collectPaths; } }
    private GameObjectPoolManager manager;

    public int prefabAmount;

    public bool instantiateIfFull;


    void Start () {

        GameObject collectablesGroup = GameObject.Find("grp_Collectables_dynamic");
        if (collectablesGroup == null) { collectablesGroup = new GameObject("grp_Collectables_dynamic"); }

        manager = GameObjectPoolManager.GetPoolManager();

        // preload things into the pool for optimized instancing
        for (int i = 0; i < prefabDataList.Count; i++) {
            PrefabData pd = prefabDataList[i];
            GameObject prefab = pd.prefab;
            manager.AddPool(prefab);
            manager.Preload(prefab, pd.preloadAmount, collectablesGroup.transform);
            // The pool reference is stored back on the entry after preloading.
            pd.pool = manager.GetPool(prefab);
        }
        
		collectPaths = new List<CollectablePath>();
		CollectablePath [] paths = GetComponentsInChildren<CollectablePath>();
		
		Debug.Log ("CollectablePaths found: " + paths.Length);
		
		for (int i = 0; i < paths.Length; i++) {
			collectPaths.Add (paths[i]);
		}

        // Sorting uses CollectablePath.CompareTo, so paths are filled left to right by x position.
        collectPaths.Sort();
	}

    void Update()
    {
        if (collectPaths != null) {
            for (int i = 0; i < collectPaths.Count; i++) {
                CollectablePath path = collectPaths[i];
                if (path != null && path.IsVisible) {

                    // The loop stops as soon as one add fails, so a path whose pool has run out
                    // does not spin within one frame.
                    bool added = true;
                    // instantiate all into the path.
                    while (!path.IsComplete && added) {
                        // instantiateIfFull is passed through, deciding whether AddCollectable
                        // uses the pool manager's Instantiate or waits for an available pooled
                        // object.
                        added = path.AddCollectable(this.instantiateIfFull);
                    }
                }
            }
        }
    }

}
