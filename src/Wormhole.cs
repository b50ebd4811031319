/*
 * Builds and animates a tapering, bending tube mesh and publishes its centre line under the global
 * "wormholePath". Awake marks every part dirty. Each Update may pick a new random bend target,
 * eases destPosition toward it and rebuilds whatever is dirty through UpdateMesh. It may then
 * start an iTween roll about z and rebuilds the path if the roll marked it. The tube is divisions
 * rings of verticesPerDivision + 1 vertices, a stride that CalculateTriangles and CalculateUVs
 * rely on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Wormhole : GameScript
{
	private static float MAX_RADS = (float)(Math.PI * 2.0);

	public enum RotationDirection
	{
		RANDOM = 0,
		ALTERNATING,
		CLOCKWISE,
		COUNTERCLOCKWISE
	}

	public float changeDirectionFrequency = 1.0f;
	public float changeDirectionTime = 1.0f;
	public Vector2 directionRangeX = new Vector2(-1, 1);
	public Vector2 directionRangeY = new Vector2(-1, 1);
	public Vector2 directionRangeZ = new Vector2(0, 0);
	
	public float changeRotationFrequency = 0.5f;
	public float changeRotationTime = 0.5f;
	public Vector2 rotationRange = new Vector2(0, 1);
	public RotationDirection rotationDirection = RotationDirection.RANDOM;

	public int divisions = 8;
	private Vector3 destPosition = Vector3.zero;
	private float lastDirectionChange = 0f;
	private float lastRotationChange = 0f;
	/// <summary>
	/// -1 means clockwise and 1 counterclockwise, as set in Start; the value multiplies each random
	/// roll amount.
	/// </summary>
	private int lastRotationDirection = -1; // clockwise
	private bool pathDirty = false;
	private Vector3 targetDestPosition = Vector3.zero;
	private bool tansDirty = false;
	private bool trisDirty = false;
	private bool vertsDirty = false;
	private bool uvsDirty = false;
	public int verticesPerDivision = 10;
	private float directionEaseSpeed = 1.0f;

	void Awake()
	{
		MeshFilter mf = GetComponent<MeshFilter>();
		if (mf == null)
		{
			gameObject.AddComponent("MeshFilter");
			mf = GetComponent<MeshFilter>();
		}
		// Clearing and flagging everything makes the first Update build vertices, triangles, UVs,
		// tangents and path from scratch.
		if (mf.mesh == null) mf.mesh = new Mesh();
		mf.mesh.Clear();
		pathDirty = true;
		tansDirty = true;
		trisDirty = true;
		vertsDirty = true;
		uvsDirty = true;
	}

	void Start()
	{
		// Setting the last change one period back makes the first Update's time test pass at once,
		// so a bend target is picked on the first frame.
		lastDirectionChange = Time.time + changeDirectionFrequency * -1f; // do a direction change on Update()
		lastRotationChange = Time.time;
		if (rotationDirection == RotationDirection.CLOCKWISE) lastRotationDirection = -1;
		else if (rotationDirection == RotationDirection.COUNTERCLOCKWISE) lastRotationDirection = 1;
		else if (rotationDirection == RotationDirection.RANDOM) lastRotationDirection = (UnityEngine.Random.Range(0f, 1f) > 0.5f) ? 1 : -1;
	}
	
	private void CalculatePath()
	{
		List<Vector3> pathPositions = new List<Vector3>();

		//Create points along the path
		for (int i = 0; i < divisions; i++)
		{
			// x runs from 0 to 1 across the rings (with 8 rings: 0, 1/7, …, 1), so divisions must
			// be at least 2, since 1 gives 0/0. Depth is i / (divisions + 1), so the last of 8
			// rings sits at 7/9, not at 1.
			float x = (float)i / (float)(divisions - 1);
			//calculate actual parametic depth of ring
			float depth = (float)1 / (float)(divisions + 1) * i;
			// Squaring x bends the centre line: the first ring stays on the axis and the last is
			// offset by the whole destPosition.
			Vector3 center = new Vector3(x * x * destPosition.x, x * x * destPosition.y, depth);
			// Scale and rotation are applied by hand because the path is not mesh data; the
			// transform's position is not added.
			Vector3 localPos = new Vector3(center.x * transform.localScale.x, center.y * transform.localScale.y, center.z * transform.localScale.z);
			localPos = transform.rotation * localPos;
			pathPositions.Add(localPos);
		}
		
		// Reversed so the published path runs from the far, fully offset ring back to the first.
		pathPositions.Reverse();
			
		GlobalVars.SetVariable("wormholePath", pathPositions.ToArray());
		pathDirty = false;
	}
	
	private void CalculateTangents()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		
		List<Vector4> tans = new List<Vector4>();

		for (int i = 0; i < mesh.vertices.Length; i++) {
			tans.Add(new Vector4(mesh.vertices[i].x, mesh.vertices[i].y, mesh.vertices[i].z, -1));
		}
		
		mesh.tangents = tans.ToArray();
		tansDirty = false;
	}
	
	private void CalculateTriangles()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		
		List<int> triangles = new List<int>();
			
		for (int i = 0; i < divisions - 1; i++)
		{
			// Ring i starts at i × (verticesPerDivision + 1); with 10 per ring, ring 1 begins at
			// 11 and the first quad gives triangles (12, 11, 1) and (1, 11, 0).
			int offset1 = (i) * (verticesPerDivision + 1);
			int offset2 = (i + 1) * (verticesPerDivision + 1);
			for (int j = 0; j < verticesPerDivision; j++)
			{
				triangles.Add(offset2 + j + 1);
				triangles.Add(offset2 + j);
				triangles.Add(offset1 + j + 1);
				triangles.Add(offset1 + j + 1);
				triangles.Add(offset2 + j);
				triangles.Add(offset1 + j);
			}
		}
		
		// trisDirty is set only in Awake, so later changes to divisions or verticesPerDivision
		// don't rebuild this index list.
		mesh.triangles = triangles.ToArray();
		trisDirty = false;
	}
	
	private void CalculateVertices()
	{
		// Determine motion path positions
		List<Vector3> pathPositions = new List<Vector3>();
		
		// Determine vertex positions
		List<Vector3> verts = new List<Vector3>();
		
		//Create points along the path
		float degreeDelta = MAX_RADS / verticesPerDivision;
	
		for (int i = 0; i < divisions; i++)
		{
			float x = (float)i / (float)(divisions - 1);
			// The radius shrinks linearly from 1 at the first ring to 0 at the last, giving the
			// taper.
			float dest_pos = 1 - x;
			float newY, newX;
			//calculate actual parametic depth of ring
			float depth = (float)1 / (float)(divisions + 1) * i;
			Vector3 center = new Vector3(x * x * destPosition.x, x * x * destPosition.y, depth);
			
			float degree = 0;
			// Steps by 2π / verticesPerDivision; vertices keep unscaled depth because the
			// transform scales the mesh when drawn.
			while (degree < MAX_RADS)
			{
				newX = Mathf.Sin(degree) * dest_pos + center.x;
				newY = Mathf.Cos(degree) * dest_pos + center.y;
				verts.Add(new Vector3(newX, newY, depth));
				degree += degreeDelta;
			}
			// For the last divider, we join the two ends together by adding the start
			// vertex again.
			newX = Mathf.Sin(0) * dest_pos + center.x;
			newY = Mathf.Cos(0) * dest_pos + center.y;
			// This seam vertex sets the per-ring stride to verticesPerDivision + 1 and lets u
			// reach 1 without wrapping.
			verts.Add(new Vector3(newX, newY, depth));
			
			Vector3 localPos = new Vector3(center.x * transform.localScale.x, center.y * transform.localScale.y, center.z * transform.localScale.z);
			localPos = transform.rotation * localPos;
			pathPositions.Add(localPos);
		}
		
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		Mesh mesh = mf.mesh;
		
		mesh.vertices = verts.ToArray();
		
		pathPositions.Reverse();
			
		// The path is refreshed from the same centres here, so a vertex rebuild also clears
		// pathDirty.
		GlobalVars.SetVariable("wormholePath", pathPositions.ToArray());
		pathDirty = false;
		vertsDirty = false;
	}
	
	private void CalculateUVs()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		
		List<Vector2> newUVs = new List<Vector2>();

		int horizontalDivisions = verticesPerDivision + 1;
		for (int i = 0; i < mesh.vertices.Length; i++)
		{
			// u is the place around the ring and v the ring index over horizontalDivisions: with
			// stride 11, vertex 23 gets u = 1/10 and v = 2/11, stored as (v, u).
			float posU = (float)(i % horizontalDivisions) / (float)(horizontalDivisions - 1);
			float posV = Mathf.Floor((float)i / (float)horizontalDivisions) / (float)horizontalDivisions;
			newUVs.Add(new Vector2(posV, posU));
		}


		mesh.uv = newUVs.ToArray();
		uvsDirty = false;
	}
	
	void OnDrawGizmos() {
		Vector3[] debugPath = (Vector3[])GlobalVars.GetVariable("wormholePath");
		if (debugPath == null) return;
		for (int i = 1; i < debugPath.Length; i++) {
			Debug.DrawLine(debugPath[i-1], debugPath[i], Color.red);
		}
	}
	
	private void OnRotationUpdate()
	{
		// iTween calls this on every step of the roll; the path bakes in transform.rotation, so it
		// must be rebuilt as the roll turns the object.
		pathDirty = true;
	}
	
	void Update()
	{
		// Randomly generate new directions.
		if (changeDirectionFrequency > 0.0f &&
			Time.time >= lastDirectionChange + changeDirectionFrequency)
		{
			lastDirectionChange = Time.time;
			// Each axis flips side: a negative target draws from 0 to the range's max, anything
			// else from its min to 0. With X range (-1, 1) and x = -0.4, the new x lies in [0, 1];
			// a (0, 0) range keeps that axis at 0.
			float newTargetX = (targetDestPosition.x < 0f) ? UnityEngine.Random.Range(0f, directionRangeX.y) : UnityEngine.Random.Range(directionRangeX.x, 0f);
			float newTargetY = (targetDestPosition.y < 0f) ? UnityEngine.Random.Range(0f, directionRangeY.y) : UnityEngine.Random.Range(directionRangeY.x, 0f);
			float newTargetZ = (targetDestPosition.z < 0f) ? UnityEngine.Random.Range(0f, directionRangeZ.y) : UnityEngine.Random.Range(directionRangeZ.x, 0f);
			targetDestPosition = new Vector3(newTargetX, newTargetY, newTargetZ);
			// A near-zero ease speed makes the Lerp start slowly after each new target.
			directionEaseSpeed = 0.0001f;
			vertsDirty = true;
		}

		//this works for a single point - for more points then each point would need its own target
		if (destPosition != targetDestPosition) {
			// The factor is deltaTime times a speed that grows by 1 each changeDirectionTime
			// seconds; Vector3.Lerp clamps it at 1, and Unity's approximate Vector3 comparison
			// ends easing once destPosition is close enough.
			destPosition = Vector3.Lerp(destPosition, targetDestPosition, Time.deltaTime * directionEaseSpeed);
			directionEaseSpeed += Time.deltaTime / changeDirectionTime;
			vertsDirty = true;
		}
		
		UpdateMesh();
		UpdateRotation();

		// If we need to update path, do so after the rotation mess above.
		if (pathDirty) CalculatePath();
	}

	private void UpdateMesh()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		
		// Vertices go first because the triangle indices and the UV count both depend on the
		// vertex array already being set.
		if (vertsDirty)	CalculateVertices();
		if (trisDirty) CalculateTriangles();
		if (uvsDirty) CalculateUVs();
		
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		if (tansDirty) CalculateTangents();
	}
	
	private void UpdateRotation()
	{
		if (changeRotationFrequency > 0.0f &&
			Time.time >= lastRotationChange + changeRotationFrequency)
		{
			// Update rotation.
			lastRotationChange = Time.time;
			if (rotationDirection == RotationDirection.ALTERNATING)
			{
				// ALTERNATING flips the sign each time; CLOCKWISE and COUNTERCLOCKWISE keep the
				// value from Start.
				lastRotationDirection *= -1;
			}
			else if (rotationDirection == RotationDirection.RANDOM)
			{
				lastRotationDirection = (UnityEngine.Random.Range(0f, 1f) > 0.5) ? 1 : -1;
			}
			
			// We want to rotate by an amount within a given range to avoid degenerate/no motion.
			float rotation = UnityEngine.Random.Range(rotationRange.x, rotationRange.y) * lastRotationDirection;
			// iTween's RotateBy amount is in whole turns, so dividing by 360 treats rotation as
			// degrees: the default range (0, 1) rolls at most 1 degree about z.
			Vector3 rotationVector = new Vector3(0, 0, rotation / 360f);
			
			Hashtable iTweenOptions = new Hashtable();
			iTweenOptions.Add("name", "wormholeRotation");
			iTweenOptions.Add("amount", rotationVector);
			iTweenOptions.Add("time", changeRotationTime);
			iTweenOptions.Add("easetype", iTween.EaseType.easeInOutBack);
			iTweenOptions.Add("onupdate", "OnRotationUpdate");
			iTweenOptions.Add("onupdatetarget", gameObject);
			
			iTween.RotateBy(gameObject, iTweenOptions);
		}
	}
}
