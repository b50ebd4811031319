// Stand-in for the Unity 4 engine: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

		internal override string GetName()
		{
			return m_GameObject != null ? m_GameObject.name : base.GetName();
		}

		internal override void SetName( string value )
		{
			if ( m_GameObject != null )
			{
				m_GameObject.name = value;
			}
			else
			{
				base.SetName( value );
			}
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		// Unity 4 (obsolete): the object's active flag.
		public bool active
		{
			get { return m_GameObject.active; }
			set { m_GameObject.active = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent( Type type )
		{
			return m_GameObject.GetComponent( type );
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive ) where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>( includeInactive );
		}

		public void SendMessage( string methodName )
		{
			m_GameObject.SendMessage( methodName );
		}

		public void SendMessage( string methodName, object value )
		{
			m_GameObject.SendMessage( methodName, value );
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			m_GameObject.SendMessage( methodName, options );
		}

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			m_GameObject.SendMessage( methodName, value, options );
		}

		// Called by Instantiate on the copy after the fields were copied, for parts that must not be shared.
		internal virtual void OnCloned( Component original )
		{
		}

		// Engine components that move with time (animation, audio, rigid bodies) say so here.
		internal virtual bool Ticks { get { return false; } }

		internal virtual void FrameTick( float gameDelta, float realDelta )
		{
		}

		internal virtual void FixedTick( float fixedDelta )
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if ( m_Enabled == value )
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if ( script != null )
				{
					Engine.EnabledChanged( script );
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableCalled;

		// Runs to the first yield now; then resumes in the frame loop after Update.
		public Coroutine StartCoroutine( IEnumerator routine )
		{
			return Engine.StartCoroutine( this, routine );
		}
	}
}
