/*
 * Marker volume whose openOrClose the boat animation applies while inside it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class BoatOpenCloseTrigger : GameScript {
	public BoatAnimationController.BoatOpenClose openOrClose = BoatAnimationController.BoatOpenClose.CLOSE;
}
