/*
 * Makes a rigidbody float or sink at a steady rate. Each physics step it checks whether its
 * centre, shifted by centerOffset, is below y = 0. It then adds bouyancy upward or gravity
 * downward, scaled by the step time, as an instant velocity change.
 */
using UnityEngine;

public class FloatingDebrisController : GameScript 
{
	public float bouyancy = 0.1f;
	public float gravity = 0.1f;
	public float centerOffset = 0;
	private bool isUnderwater = false;
	/// <summary>
	/// Only y is rewritten each step; x and z keep whatever the Velocity setter last gave and are
	/// added again every step.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	public Vector3 Velocity
	{
		get { return velocity; }
		set { velocity = value; }
	}

	void UpdateIsUnderwater()
	{
		if (transform.position.y + centerOffset < 0) isUnderwater = true;
		else isUnderwater = false;
	}
	
	void ApplyBouyancy()
	{		
		if (isUnderwater)
		{
			velocity.y = bouyancy * Time.deltaTime;
			Velocity = velocity;
		}		
	}
	
	void ApplyGravity()
	{		
		if (!isUnderwater)
		{
			velocity.y = -gravity * Time.deltaTime;
			Velocity = velocity;
		}
	}
	
	protected void FixedUpdate() 
	{
		UpdateIsUnderwater();
		ApplyBouyancy();
		ApplyGravity();
		rigidbody.AddForce(Velocity, ForceMode.VelocityChange);
	}
}
