// Stand-in for the Unity 4 engine: the host's side (frame stepping, input, platform, scenes), in place of the player loop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		private static string s_PersistentDataPath = Path.Combine( AppContext.BaseDirectory, "PersistentData" );

		// One frame: FixedUpdate steps, Start, Update, coroutines, LateUpdate, OnGUI, destroys, level load.
		public static void Step( float seconds = 0.02f )
		{
			Engine.Step( seconds );
		}

		public static void Run( int frames, float seconds = 0.02f )
		{
			for ( int i = 0; i < frames; i++ )
			{
				Engine.Step( seconds );
			}
		}

		// Built when Application.LoadLevel/LoadLevelAsync loads that name; Awake runs after the builder returns.
		public static void RegisterScene( string name, Action build )
		{
			Engine.s_Scenes[name] = build;
		}

		// Destroys every object and resets time, input, platform, orientation, the loaded level and the scenes.
		public static void Clear()
		{
			Engine.Clear();
			Time.Reset();
			Input.Reset();
			Platform = RuntimePlatform.WindowsPlayer;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			PlayerPrefs.Forget();
		}

		public static void SetMouseButton( int button, bool held )
		{
			Input.s_Held[button] = held;
		}

		public static Vector3 MousePosition
		{
			get { return Input.s_MousePosition; }
			set { Input.s_MousePosition = value; }
		}

		public static void SetTouches( params Touch[] touches )
		{
			Input.s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		public static Touch MakeTouch( Vector2 position, TouchPhase phase )
		{
			Touch touch = new Touch();
			touch.m_Position = position;
			touch.m_Phase = phase;
			return touch;
		}

		public static void SetAxis( string name, float value )
		{
			Input.s_Axes[name] = value;
		}

		public static Vector3 Acceleration
		{
			get { return Input.s_Acceleration; }
			set { Input.s_Acceleration = value; }
		}

		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;

		public static int ScreenWidth { get; set; } = 1920;

		public static int ScreenHeight { get; set; } = 1080;

		// Where the PlayerPrefs file lives; the folder is made, as a device's data folder exists.
		public static string PersistentDataPath
		{
			get { return s_PersistentDataPath; }
			set
			{
				s_PersistentDataPath = value;
				Directory.CreateDirectory( value );
				PlayerPrefs.Forget();
			}
		}
	}
}
