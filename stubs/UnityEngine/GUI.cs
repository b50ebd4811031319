// Stand-in for the Unity 4 engine: immediate-mode GUI and the legacy GUITexture/GUIText (values kept, nothing drawn).
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		public static Color backgroundColor { get; set; } = Color.white;

		public static int depth { get; set; }

		// Clicked in the frame the left button is let go over it (GUI y runs down from the top of the screen).
		public static bool Button( Rect position, string text, GUIStyle style )
		{
			return Input.GetMouseButtonUp( 0 ) && position.Contains( new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y ) );
		}

		public static void Box( Rect position, string text )
		{
		}

		public static void Label( Rect position, string text )
		{
		}

		public static void DrawTexture( Rect position, Texture image )
		{
		}
	}

	public static class GUILayout
	{
		public static void Label( string text )
		{
		}
	}

	public class GUIStyle
	{
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
