// Stand-in for the Unity 4 engine: Input (state the host sets) and its value types.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly bool[] s_Held = new bool[3];
		private static readonly bool[] s_HeldLastFrame = new bool[3];
		internal static Vector3 s_MousePosition;
		internal static Touch[] s_Touches = new Touch[0];
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static Vector3 s_Acceleration;
		private static readonly Gyroscope s_Gyro = new Gyroscope();

		/// <summary>
		/// An axis that was never set reads as 0 here, unlike Unity, which throws for an axis name
		/// not set up in the input settings.
		/// </summary>
		public static float GetAxis( string axisName )
		{
			float value;
			return s_Axes.TryGetValue( axisName, out value ) ? value : 0f;
		}

		public static bool GetMouseButton( int button )
		{
			return button >= 0 && button < s_Held.Length && s_Held[button];
		}

		// True in the first frame the button is held.
		public static bool GetMouseButtonDown( int button )
		{
			return GetMouseButton( button ) && !s_HeldLastFrame[button];
		}

		// True in the first frame after the button was let go.
		public static bool GetMouseButtonUp( int button )
		{
			return button >= 0 && button < s_Held.Length && !s_Held[button] && s_HeldLastFrame[button];
		}

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch GetTouch( int index )
		{
			return s_Touches[index];
		}

		public static Vector3 acceleration { get { return s_Acceleration; } }

		// One reading a frame: the host's acceleration.
		public static AccelerationEvent[] accelerationEvents
		{
			get
			{
				AccelerationEvent e = new AccelerationEvent();
				e.m_Acceleration = s_Acceleration;
				return new AccelerationEvent[] { e };
			}
		}

		/// <summary>
		/// This is always 1 here, unlike Unity, where the count is the number of readings since the
		/// last frame and can be 0 or several.
		/// </summary>
		public static int accelerationEventCount { get { return 1; } }

		public static Gyroscope gyro { get { return s_Gyro; } }

		internal static void EndFrame()
		{
			s_Held.CopyTo( s_HeldLastFrame, 0 );
		}

		internal static void Reset()
		{
			for ( int i = 0; i < s_Held.Length; i++ )
			{
				s_Held[i] = false;
				s_HeldLastFrame[i] = false;
			}
			s_MousePosition = Vector3.zero;
			s_Touches = new Touch[0];
			s_Axes.Clear();
			s_Acceleration = Vector3.zero;
		}
	}

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public Vector2 position { get { return m_Position; } }

		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct AccelerationEvent
	{
		internal Vector3 m_Acceleration;

		public Vector3 acceleration { get { return m_Acceleration; } }
	}

	// No device: at rest.
	public sealed class Gyroscope
	{
		internal Gyroscope()
		{
		}

		public Quaternion attitude { get { return Quaternion.identity; } }

		public Vector3 rotationRate { get { return Vector3.zero; } }
	}
}
