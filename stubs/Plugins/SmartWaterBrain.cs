// Stand-in for the water asset's SmartWaterBrain: holds the caustics texture that the caustics
// projectors (ProjectorRotateCaustics, ProjectorRotateFullscreen) read every frame.
using UnityEngine;

public static class SmartWaterBrain
{
	public static Texture causticsTexture;
}
