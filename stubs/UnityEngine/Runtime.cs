// Stand-in for the Unity 4 engine: Time, Debug, Screen, Application, Handheld and their enums.
using System;

namespace UnityEngine
{
	// Advanced by the frame loop (Host.Step); inside FixedUpdate time and deltaTime are the fixed step's.
	public static class Time
	{
		internal static double s_Time;
		internal static double s_FixedTime;
		internal static bool s_InFixedStep;
		private static double s_Realtime;
		private static float s_DeltaTime;
		private static float s_FixedDeltaTime = 0.02f;
		private static float s_TimeScale = 1f;
		private static int s_FrameCount;

		public static float time { get { return (float)( s_InFixedStep ? s_FixedTime : s_Time ); } }

		public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		// Unscaled: the seconds the host has stepped.
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void BeginFrame( float seconds )
		{
			s_FrameCount++;
			s_Realtime += seconds;
			// No cap is applied here; the engine clamps deltaTime to Time.maximumDeltaTime, so a
			// long host step gives a larger deltaTime than it would there.
			s_DeltaTime = seconds * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_FixedTime = 0;
			s_InFixedStep = false;
			s_Realtime = 0;
			s_DeltaTime = 0f;
			s_FixedDeltaTime = 0.02f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
		}
	}

	// Writes to the console.
	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message != null ? message.ToString() : "Null" );
		}

		public static void LogWarning( object message )
		{
			Console.WriteLine( "Warning: " + ( message != null ? message.ToString() : "Null" ) );
		}

		public static void LogError( object message )
		{
			Console.WriteLine( "Error: " + ( message != null ? message.ToString() : "Null" ) );
		}

		// Nothing is drawn.
		public static void DrawLine( Vector3 start, Vector3 end, Color color )
		{
		}
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }

		public static int height { get { return Host.ScreenHeight; } }

		public static int sleepTimeout { get; set; }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }

		public static string loadedLevelName { get { return Engine.s_LoadedLevelName; } }

		public static string persistentDataPath { get { return Host.PersistentDataPath; } }

		/// <summary>
		/// Fixed values: in the engine isEditor is true when run in the editor and isPlaying is
		/// false in edit mode; here code always sees a built player in play mode.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		// Loaded at the end of the current frame.
		public static void LoadLevel( string name )
		{
			Engine.QueueLoad( name, null );
		}

		// Loaded at the end of the current frame (one load a frame); isDone turns true then.
		public static AsyncOperation LoadLevelAsync( string levelName )
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.QueueLoad( levelName, operation );
			return operation;
		}
	}

	public static class Handheld
	{
		// No movie is shown; the call is logged.
		public static bool PlayFullScreenMovie( string path, Color bgColor, FullScreenMovieControlMode controlMode )
		{
			Debug.Log( "Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")" );
			return true;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}
}
