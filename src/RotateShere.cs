/*
 * Spins this object every frame at speedx, speedy and speedz degrees per second around its local
 * axes.
 */
using UnityEngine;

[System.Serializable]
public class RotateShere : MonoBehaviour
{
	public float speedx = 1.0f;

	public float speedy = 1.0f;

	public float speedz = 1.0f;

	public virtual void Update ()
	{
		transform.Rotate(speedx * Time.deltaTime, speedy * Time.deltaTime, speedz * Time.deltaTime);
	}
}
