/*
 * Pickup that reacts when a collider carrying a Collector enters its trigger: it tells that object
 * which type was taken, plays its sound, animations and particles, and marks itself collected.
 * Update then waits until animObject's animation has stopped before handing the object back to its
 * path or hiding it, rewinding the collect pose and returning pooled instances to the pool. Reset
 * clears the collected state so a pooled instance can be used again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Collectable : GameScript
{
	public GameObject particles;
	public GameObject prefabType;
	public GameObject animObject;
	
	public CollectablePath ParentPath {
		get{return parentPath;}
		set{parentPath = value;}
	}

	public string type = "default";
	public bool affectPitch;
	protected bool collected;
	protected bool destroyCalled;

	private const float pitchIncrease = 0.05f;
	private const float pitchMax = 2f;
	private static float pitchMin = 0.7f;
	/// <summary>
	/// Static, so every Collectable shares one pitch: starting at 0.7, each pickup adds 0.05 and
	/// reaches the 2 cap after 26 pickups, and a multiplier of 1 sends it back to 0.7.
	/// </summary>
	private static float pitch = pitchMin;
	
	protected GameObjectPoolManager poolManager;

	public CollectablePath parentPath;

	protected virtual void Start () {
		poolManager = GameObjectPoolManager.GetPoolManager();

		Collider collider = (Collider) GetComponent(typeof(Collider));
		// Collection runs only through OnTriggerEnter, so a non-trigger collider would never
		// collect and is reported here.
		if(!collider.isTrigger) {Debug.LogError(name + " must have a trigger.");}
	}

	protected virtual void OnTriggerEnter (Collider other) {
		// The collected flag makes one object report a pickup only once, even if the collector
		// stays inside or enters again.
		if(isScriptActive && !collected && other.GetComponent<Collector>() != null){
			other.gameObject.SendMessage("OnCollectItem", type, SendMessageOptions.DontRequireReceiver);

			if(affectPitch){
				int multiplier = (int)GlobalVars.GetVariable("multiplier");
				if(multiplier == 1) {pitch = pitchMin;}
				else {pitch = Mathf.Clamp(pitch + pitchIncrease, pitchMin, pitchMax);}
			}

			if(audio) {
				if(affectPitch){audio.pitch = pitch;}

				audio.Play();
			}

			if(animObject && animObject.animation && animObject.animation.GetClip("collect")){
				animObject.animation.Play("collect");
			}
				
			if(animation && animation.GetClip("collect")){
				animation.Play("collect");
				// Rewinding right after Play puts the clip on its first frame, so a reused
				// instance starts the collect clip from the beginning.
				animation.Rewind();
			}
			
			if(particles){
				ParticleSystem particle = particles.GetComponent<ParticleSystem>();
				if(particle){
					Debug.Log ("Emitting particles!");
					particle.Play();
				}
			}

			collected = true;
		}
	}

	private void SetPrefabType(GameObject type){
		prefabType = type;
	}

	protected virtual void Update () {
		if (isScriptActive && collected) {
			if ( 
			    !animObject || 
			    (animObject != null && !animObject.animation) ||
			    (animObject != null && animObject.animation && !animObject.animation.isPlaying)
			    
			) {
				// destroyCalled keeps the removal and pool return to one pass; isScriptActive is
				// cleared as well, which stops both Update and OnTriggerEnter until the object is
				// activated again.
				if (!destroyCalled) {
					if (ParentPath && prefabType) {
						ParentPath.RemoveCollectable (this);
					} else {
						Utils.SetVisible (gameObject, false, true);
					}
					
					if(animObject && animObject.animation){
						AnimationClip clip = animObject.animation.GetClip("collect");
						if(clip){
							// Sampling the clip at time zero puts animObject back into its
							// starting pose before the animation stops, so the pooled object looks
							// untouched when reused.
							animObject.SampleAnimation(clip, 0.0f);
							animObject.animation.Stop();
						}
					}
					
					// Only an object that came from a pool goes back to one.
					if (prefabType) {poolManager.Destroy (prefabType, gameObject);}
					destroyCalled = true;
					isScriptActive = false;
				}
			}
		}
	}
	//called from within some other animation, so it needs to be public (so far, just two uses in wormhole from the wormhole prefab).
	public void WormholeDestroy() {
		animObject.SampleAnimation (animObject.animation.GetClip("collect"), 0f);

		if (prefabType) {poolManager.Destroy (prefabType, gameObject);}
	}
	
	/// <summary>
	/// Expects animObject to carry an Animation component; it always returns true.
	/// </summary>
	public bool Reset(){
		collected = false;
		destroyCalled = false;
		
		AnimationClip clip = animObject.animation.GetClip("collect");
		if(clip){
			animObject.SampleAnimation(clip, 0.0f);
			animObject.animation.Stop();
		}
		
		return true;
	}
}
