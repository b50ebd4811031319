// Stand-in for the Unity 4 engine's math types: LayerMask and the project's layer-name table.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Built-in layers, then the user layers the game code names, from slot 8.
		private static readonly string[] layerNames = MakeLayerNames();

		private static string[] MakeLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[8] = "OnlyUnderwater";
			names[9] = "OnlyOverwater";
			names[10] = "Collectables";
			return names;
		}

		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int( LayerMask mask )
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask( int intVal )
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer( string layerName )
		{
			for( int i = 0; i < layerNames.Length; i++ )
			{
				if( layerNames[i] != null && layerNames[i] == layerName )
					return i;
			}
			return -1;
		}

		public static string LayerToName( int layer )
		{
			if( layer < 0 || layer >= layerNames.Length || layerNames[layer] == null )
				return "";
			return layerNames[layer];
		}
	}
}
