/*
 * Each frame, in the editor too, turns the Euler angles in rotate into a rotation matrix and
 * writes it to the shared material's "_CubeMapMatrix".
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateCubemap : GameScript
{
	public Vector3 rotate = Vector3.up ;
	void Update()
	{
		Quaternion quat = Quaternion.Euler (rotate) ;
		Matrix4x4 m = Matrix4x4.TRS( Vector3.zero, quat, new Vector3(1, 1, 1) ) ;
		renderer.sharedMaterial.SetMatrix( "_CubeMapMatrix", m ) ;
	}
}
