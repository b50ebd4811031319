// Stand-in for 2D Toolkit's sprite collection data (tk2dSpriteCollectionData): only named as a
// parameter type, by tk2dRuntime.ISpriteCollectionForceBuild.
public class tk2dSpriteCollectionData
{
}
