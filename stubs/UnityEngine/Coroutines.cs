// Stand-in for the Unity 4 engine: yield instructions, Coroutine and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Resumes the coroutine once this many seconds of scaled game time have passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds( float seconds )
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal double m_WaitUntil;

		internal Coroutine( MonoBehaviour owner, IEnumerator routine )
		{
			m_Owner = owner;
			m_Stack.Push( routine );
		}
	}

	// isDone turns true once the level has been loaded at the end of a frame.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		internal AsyncOperation()
		{
		}

		public bool isDone { get { return m_IsDone; } }
	}
}
