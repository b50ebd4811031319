/*
 * Spreads a fixed number of pickups evenly along an iTweenPath and fills those slots from the
 * shared object pool while the path is visible. Each path registers in a static list on Start,
 * sets bounds on its VisibleListener, and splits amount into starfish (type B) and sand dollar
 * (type A) counts by starfishPlacement. When visibility turns on, Refresh returns any old pickups
 * and recomputes slot positions; CollectablePathPoolController then calls AddCollectable
 * repeatedly, and each call picks the prefab for the current slot, takes it from the pool and
 * places it. Pickups report back through RemoveCollectable, and Hide or OnDestroy return all of
 * them and reset the counters.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[RequireComponent(typeof(iTweenPath))]
[RequireComponent(typeof(VisibleListener))]
public class CollectablePath : GameScript, IComparable {

	// SandDollars are collected a.k.a type A
	// Starfish are collected a.k.a type B
	
	public enum StarfishPlacement {NONE, HIGHEST, LOWEST, HIGHLOW, START, END, STARTEND};
	
	/// <summary>
	/// Chooses which slots get a starfish; CheckUseStarfish reads it per slot and Start turns it
	/// into countBAmount.
	/// </summary>
	public StarfishPlacement starfishPlacement = StarfishPlacement.END;
	
	/// <summary>
	/// Total number of slots, starfish included.
	/// </summary>
	public int amount = 5;
	
	public static bool generateBoundingBox = true;
	
	private iTweenPath path;
	
	public GameObject sanddollarPrefab;
	public GameObject starfishPrefab;
	
	private List<GameObject> collectables;
	
	/// <summary>
	/// Static list shared by every path, created by the first Start; RefreshAllPaths and
	/// HideAllPaths walk it.
	/// </summary>
	public static List<CollectablePath> collectablePaths;
	
	private static GameObject collectGroup;
	
	/// <summary>
	/// World-space slot positions, one per amount, set by InitCollectables and indexed by
	/// currentIndex.
	/// </summary>
	private Vector3[] positions;
	
	public bool isVisible;
	
	/// <summary>
	/// Pickups placed so far per type, compared against countAAmount and countBAmount to set the
	/// completion flags.
	/// </summary>
	public int countAComplete;
	public int countBComplete;
	
	public int countAAmount;
	public int countBAmount;
	
	private bool isPrefabAComplete;
	private bool isPrefabBComplete;
	
	private bool isPathComplete;
	
	/// <summary>
	/// Next slot to fill; it advances only when an add succeeds and goes back to zero in Hide.
	/// </summary>
	private int currentIndex;
	
	private GameObjectPoolManager poolManager;
	
	public bool IsComplete {
		get {return isPathComplete;}
	}
	
	public bool IsPrefabBComplete {
		get {return isPrefabBComplete;}
	}
	
	public bool IsPrefabAComplete {
		get {return isPrefabAComplete;}
	}
	
	public bool IsVisible {get{return isVisible;}}
	
	void Start(){
		if (collectablePaths == null) {
			collectablePaths = new List<CollectablePath>();
		}
		// Every started path joins the static list, and OnDestroy takes it out again.
		collectablePaths.Add(this);
		
		collectGroup = GameObject.Find ("grp_Collectables_dynamic");
		if(collectGroup == null) {collectGroup = new GameObject("grp_Collectables_dynamic");}
		
		path = GetComponent<iTweenPath>();
		VisibleListener visibleListener = GetComponent<VisibleListener>();
		
		//get the bounding box for the collider
		if (generateBoundingBox) {
			// A temporary trigger box fitted to the path nodes supplies the visibility bounds;
			// only its min and max are kept before it is destroyed.
			BoxCollider collider = gameObject.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			BoundingBoxGenerator.GenerateBoxCollider(collider, path.nodes.ToArray(), transform);
			//set up listener bounds
			visibleListener.UseBounds = true;
			visibleListener.BoundsMin = collider.bounds.min;
			visibleListener.BoundsMax = collider.bounds.max;
			//delete the collider
			Destroy(collider);
		//use naive bounding box
		} else {
			// Otherwise the first and last path nodes, in world space, serve as the two corners.
			visibleListener.UseBounds = true;
			visibleListener.BoundsMin = transform.TransformPoint(path.nodes[0]);
			visibleListener.BoundsMax = transform.TransformPoint(path.nodes[path.nodes.Count - 1]);
		}

		
		//calculate amount for each prefab type
		if(starfishPlacement != StarfishPlacement.NONE){
			// Example: END, START, HIGHEST and LOWEST give one starfish, while HIGHLOW and
			// STARTEND give two.
			switch (starfishPlacement){
				case StarfishPlacement.HIGHEST:
					countBAmount = 1;
					break;
				case StarfishPlacement.LOWEST:
					countBAmount = 1;
					break;
				case StarfishPlacement.HIGHLOW:
					countBAmount = 2;
					break;
				case StarfishPlacement.START:
					countBAmount = 1;
					break;
				case StarfishPlacement.END:
					countBAmount = 1;
					break;
				case StarfishPlacement.STARTEND:
					countBAmount = 2;
					break;
				default:
					break;
			}
		}
		//calculate a amount
		countAAmount = Math.Max(0, amount - countBAmount);
		
		//double check
		if(countAAmount + countBAmount != amount){
			// The counts must add back to amount: with amount 5 and END, B is 1 and A is 4, but
			// with amount 1 and HIGHLOW, A is clamped to 0 and 0 + 2 differs from 1, so this error
			// is logged.
			Debug.LogError("Error: Mismatch in counts!");
		}
		
		poolManager = GameObjectPoolManager.GetPoolManager();
	}

	/// <summary>
	/// Becoming visible rebuilds the slots so the pool controller can fill them; becoming hidden
	/// returns every pickup to the pool.
	/// </summary>
	private void OnChangeIsVisible(bool isVis) {
		isVisible = isVis;
		
		if (isVis) {
			Refresh ();
		} else {
			Hide ();
		}
	}
	
	public void Refresh(){
		if(collectGroup == null) {
			collectGroup = new GameObject("grp_Collectables_dynamic");
			collectGroup.layer = LayerMask.NameToLayer("Collectables");
		}
		
		// Hide runs first so old pickups are returned and the counters start from zero before new
		// positions are computed.
		Hide();
		InitCollectables(path);
	}
	
	//get positions of each collectable
	private void InitCollectables(iTweenPath path){
		collectables = new List<GameObject>();
		
		//IMPORTANT: positions is only valid after InitCollectables has been called!!!!!! (it actualy CHANGES RIGHT HERE) : )
		positions = new Vector3[amount];
		
		// Slots are spread evenly in path fraction: with amount 5 the step is 0.25, giving
		// fractions 0, 0.25, 0.5, 0.75 and 1, so the first and last slots sit on the path ends.
		float step = (1f / (amount - 1f));
		for(int i = 0; i < amount; i++){
			// transformedNodes gives world-space points, so the positions can be assigned straight
			// to the pickups.
			Vector3 pos = iTween.PointOnPath(path.transformedNodes.ToArray(), (i * step));
			positions[i] = pos;
		}
	}
	
	//called by collectables on path
	public void RemoveCollectable(Collectable collectable){
		// A null list means the path is hidden; the pickup is then neither returned to the pool
		// nor detached, and only a warning is logged.
		if (collectables != null) {
			poolManager.Destroy (collectable.prefabType, collectable.gameObject);
			collectable.ParentPath = null;
			collectables.Remove (collectable.gameObject);
		} else {
			Debug.LogWarning("Warning: Attempting to remove collectable from hidden path");
		}
	}
	
	//called only by main path
	public bool AddCollectable(bool instantIfFull){
		// The type is decided from currentIndex before anything is fetched, so a slot always gets
		// the same type on a path that has not moved.
		bool useStarfish = CheckUseStarfish(currentIndex);
		
		//instantiate in the pool, not directly
		GameObject collectable = null;
		if(useStarfish){
			if (IsPrefabBComplete){
				return false;
			} else {
				// With instantIfFull the pool manager's Instantiate is used; without it the object
				// is taken only when IsAvailable reports one, otherwise the call fails.
				if(instantIfFull){
					collectable = poolManager.Instantiate(starfishPrefab);
				} else {
					if(poolManager.IsAvailable(starfishPrefab)){
						collectable = poolManager.GetObject(starfishPrefab);
					}
				}
			}
			
		} else {
			if (IsPrefabAComplete){
				return false;
			} else {
				if(instantIfFull){
					collectable = poolManager.Instantiate(sanddollarPrefab);
				} else {
					if(poolManager.IsAvailable(sanddollarPrefab)){
						collectable = poolManager.GetObject(sanddollarPrefab);
					}
				}
			}
		}
		
		//check success in instantiating
		if(collectable){
			// Reached only when an object was obtained; on failure currentIndex stays, so the same
			// slot is tried again on a later call.
			if(useStarfish){ countBComplete++; } else { countAComplete++; }
			
			//check for completion
			if (countAComplete >= countAAmount){isPrefabAComplete = true;}
			// A type with a target of zero counts as complete after the first successful add,
			// because 0 >= 0.
			if (countBComplete >= countBAmount){isPrefabBComplete = true;}
			if(isPrefabAComplete && isPrefabBComplete){
				isPathComplete = true;
			}
			
			//put in group
			collectable.transform.parent = collectGroup.transform;
			
			//don't need rotation. Leave it alone
			
			//set initial position of newly instantiated collectable
			collectable.transform.position = positions[currentIndex];
			
			//set layer for render
			collectable.layer = LayerMask.NameToLayer("Collectables");
			
			
			//init script settings
			Collectable collectableScript = collectable.GetComponent<Collectable>();
			// A reused pickup gets its path, its prefab key for returning to the pool, a fresh
			// collect state and visibility before it is used again.
			if(collectableScript){
				//make sure it can be active and send messages or whatever.
				collectableScript.isScriptActive = true;
				
				collectableScript.prefabType = (useStarfish) ? starfishPrefab : sanddollarPrefab;
				collectableScript.ParentPath = this;
				collectableScript.Reset();
				Utils.SetVisible(collectableScript.gameObject, true, true);
			}
			
			// The list may still be null if nothing has called Refresh since Start or the last
			// Hide.
			if(collectables == null){
				collectables = new List<GameObject>();
			}
			collectables.Add(collectable);
			currentIndex++;
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starfish slots are matched by index: ends for START, END and STARTEND, and the highest or
	/// lowest y among the slot positions for the others.
	/// </summary>
	private bool CheckUseStarfish(int index){
		bool useStarfish = false;
		if(starfishPlacement == StarfishPlacement.NONE){return false;}
		
		switch(starfishPlacement){
				case StarfishPlacement.HIGHEST:
					int highestIndex = FindHighestIndex(positions);
					if(index == highestIndex){useStarfish = true;}
					break;
				case StarfishPlacement.LOWEST:
					int lowestIndex = FindLowestIndex(positions);
					if(index == lowestIndex){useStarfish = true;}
					break;
				case StarfishPlacement.HIGHLOW:
					int highIndex = FindHighestIndex(positions);
					int lowIndex = FindLowestIndex(positions);
					// On a flat path both are the first slot, so the last slot takes the second starfish.
					if(lowIndex == highIndex){lowIndex = positions.Length - 1;}
					if(index == highIndex || index == lowIndex){useStarfish = true;}
					break;
				case StarfishPlacement.START:
					if(index == 0){useStarfish = true;}
					break;
				case StarfishPlacement.END:
					if (index == amount-1){useStarfish = true;}
					break;
				case StarfishPlacement.STARTEND:
					if (index == amount-1 || index == 0){useStarfish = true;}
					break;
			}
		return useStarfish;
	}
	/// <summary>
	/// Ties keep the earlier index, and an empty array returns -1; the starting y bounds are -10000
	/// and 10000.
	/// </summary>
	private int FindHighestIndex(Vector3[] points){
		float highestY = -10000f;
		int index = -1;
		for (int i = 0; i < points.Length; i++){
			if(points[i].y > highestY){
				highestY = points[i].y;
				index = i;
			}
		}
		return index;
	}
	private int FindLowestIndex(Vector3[] points){
		float lowestY = 10000f;
		int index = -1;
		for (int i = 0; i < points.Length; i++){
			if(points[i].y < lowestY){
				lowestY = points[i].y;
				index = i;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Returns every pickup to the pool and resets the counters and currentIndex, so the next fill
	/// starts again at slot zero.
	/// </summary>
	public void Hide(){
		if(collectables != null){
			for (int i = 0; i < collectables.Count; i++) {
				if (collectables[i] != null) {
					Collectable collectable = collectables[i].GetComponent<Collectable>();
					// Turning the script off before the pool return stops the pickup's own Update
					// from handling it as well.
					collectable.isScriptActive = false;
					poolManager.Destroy(collectable.prefabType ,collectables[i]);
				}
			}
			collectables = null;
		}

		//reset
		countAComplete = 0;
		countBComplete = 0;
		isPrefabAComplete = false;
		isPrefabBComplete = false;
		isPathComplete = false;
		currentIndex = 0;
	}

	// Use OnDestroy, NOT OnDisable!
	// OnDisable was causing bugs for the other paths,
	// which was counterintuitive and a huge pain to debug!!
	public void OnDestroy(){
		Hide();
		// Removing the path from the static list keeps RefreshAllPaths and HideAllPaths from
		// reaching a destroyed path.
		collectablePaths.Remove(this);
	}
	
	//public static accessors
	public static void RefreshAllPaths(){
		foreach(CollectablePath path in collectablePaths){
			//remove and destroy all collectables in path
			path.Refresh();
		}
	}
	
	public static void HideAllPaths(){
		foreach(CollectablePath path in collectablePaths){
			//remove and destroy all collectables in path
			path.Hide();
		}
	}

	/// <summary>
	/// Orders paths left to right by x position for List.Sort; obj must be a CollectablePath, or
	/// the cast throws.
	/// </summary>
	public int CompareTo(object obj) {
		CollectablePath other = (CollectablePath) obj;
		if (this.transform.position.x < other.transform.position.x) {
			return -1;
		} else if (this.transform.position.x > other.transform.position.x) {
			return 1;
		} else {
			return 0;
		}
	}
}
