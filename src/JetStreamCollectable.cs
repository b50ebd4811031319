/*
 * Once collected, stops the object's WormholeTween every frame so that it no longer moves.
 */
using UnityEngine;

public class JetStreamCollectable : Collectable {
	protected override void Update () {
		base.Update();
		
		if(collected){
		WormholeTween tween = gameObject.GetComponent<WormholeTween>();
		if (tween != null)
			tween.Stop();
		}
	}
}
