// Stand-in for the Unity 4 engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_WasActive = true;
		internal bool m_DontDestroyOnLoad;
		private string m_Tag = "Untagged";

		public GameObject() : this( "New Game Object" )
		{
		}

		public GameObject( string name )
		{
			this.name = name;
			m_Transform = new Transform();
			Engine.Attach( this, m_Transform );
			Engine.Register( this );
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return m_Transform; } }

		/// <summary>
		/// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is kept here, unlike Unity, which throws when the tag is not defined in
			// the project's tag list.
			set { m_Tag = value; }
		}

		// Unity 4: reads as active in the hierarchy, writes the object's own flag.
		public bool active
		{
			get { return activeInHierarchy; }
			set
			{
				m_ActiveSelf = value;
				Engine.RefreshActive( this );
			}
		}

		internal bool activeInHierarchy
		{
			get
			{
				if ( !m_ActiveSelf )
				{
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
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
			foreach ( Component c in m_Components )
			{
				if ( type.IsInstanceOfType( c ) && !c.m_Destroyed )
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent( typeof( T ) );
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach ( Component c in m_Components )
			{
				T t = c as T;
				if ( t != null && !c.m_Destroyed )
				{
					found.Add( t );
				}
			}
			return found.ToArray();
		}

		// Self first, then children depth first; inactive objects are skipped.
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren( this, found, false, true );
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>( false );
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive ) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren( this, found, includeInactive, false );
			return found.ToArray();
		}

		private static bool CollectInChildren<T>( GameObject go, List<T> found, bool includeInactive, bool firstOnly ) where T : Component
		{
			if ( !includeInactive && !go.activeInHierarchy )
			{
				return false;
			}
			foreach ( Component c in go.m_Components )
			{
				T t = c as T;
				if ( t != null && !c.m_Destroyed )
				{
					found.Add( t );
					if ( firstOnly )
					{
						return true;
					}
				}
			}
			foreach ( Transform child in go.m_Transform.m_Children.ToArray() )
			{
				if ( CollectInChildren( child.m_GameObject, found, includeInactive, firstOnly ) )
				{
					return true;
				}
			}
			return false;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		public Component AddComponent( Type componentType )
		{
			return Engine.AddComponent( this, componentType );
		}

		// The type is looked up by name in the loaded assemblies (global namespace first, then UnityEngine).
		public Component AddComponent( string className )
		{
			Type type = Engine.FindComponentType( className );
			if ( type == null )
			{
				Debug.LogError( "AddComponent: no component type named '" + className + "'" );
				return null;
			}
			return AddComponent( type );
		}

		public void SendMessage( string methodName )
		{
			Engine.SendMessage( this, methodName, null, false, SendMessageOptions.RequireReceiver );
		}

		public void SendMessage( string methodName, object value )
		{
			Engine.SendMessage( this, methodName, value, true, SendMessageOptions.RequireReceiver );
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			Engine.SendMessage( this, methodName, null, false, options );
		}

		public void SendMessage( string methodName, object value, SendMessageOptions options )
		{
			Engine.SendMessage( this, methodName, value, true, options );
		}

		// No animation curves are kept, so sampling changes nothing.
		public void SampleAnimation( AnimationClip animation, float time )
		{
		}

		// Among active objects; "A/B/C" names a chain of parents ending in C, "/A/B" starts at a root.
		public static GameObject Find( string name )
		{
			if ( string.IsNullOrEmpty( name ) )
			{
				return null;
			}
			bool rooted = name.StartsWith( "/" );
			string[] parts = name.Trim( '/' ).Split( '/' );
			foreach ( GameObject go in Engine.s_Objects.ToArray() )
			{
				if ( go.m_Destroyed || !go.activeInHierarchy )
				{
					continue;
				}
				Transform t = go.m_Transform;
				bool match = true;
				for ( int i = parts.Length - 1; i >= 0; i-- )
				{
					if ( t == null || t.m_GameObject.name != parts[i] )
					{
						match = false;
						break;
					}
					t = t.m_Parent;
				}
				if ( match && ( !rooted || t == null ) )
				{
					return go;
				}
			}
			return null;
		}
	}
}
