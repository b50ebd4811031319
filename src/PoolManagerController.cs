/*
 * At start, registers each configured prefab as a pool with the shared pool manager and preloads
 * the count given at the same index; Reset is forwarded to that manager.
 */
using UnityEngine;

public class PoolManagerController : GameScript
{
	public GameObject[] prefabPools = null ;
	public int[] poolPreloadCounts = null ;

	protected GameObjectPoolManager poolManager = null ;
	
	// Use this for initialization
	protected void Start ()
	{
		poolManager = GameObjectPoolManager.GetPoolManager() ;

		if (prefabPools != null)
		{
			for(int i = 0; i < prefabPools.Length; i++)
			{
				//add pool
				poolManager.AddPool(prefabPools[i]) ;
				
				//preload prefabs into pool
				int preloadCount = (poolPreloadCounts != null && i < poolPreloadCounts.Length) ? poolPreloadCounts[i] : 0 ;
				// A null or short count array means 0, so three prefabs with counts {5} preload 5,
				// 0 and 0.
				poolManager.Preload( prefabPools[i], preloadCount ) ;
			}
		}
	}

	public bool Reset()
	{
		GameObjectPoolManager.GetPoolManager().Reset() ;
		return true ;
	}
}
