/*
 * Holds one named atlas region: its position, its trimmed size, its untrimmed source size and
 * whether it is rotated.
 */
using UnityEngine;

public class TextureAtlasFrame
{
    public TextureAtlasFrame() { }

    public float Height { get; set; }

    public string Name { get; set; }

    public Vector2 Position { get; set; }

    public float SourceHeight { get; set; }

    public float SourceWidth { get; set; }

    public bool Rotated { get; set; }

    public float Width { get; set; }
}
