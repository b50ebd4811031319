// Stand-in for the Unity 4 engine: the object registry, the frame loop, messages, coroutines, destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		private static readonly List<Component> s_Ticked = new List<Component>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static string s_LoadedLevelName = "";

		// While a scene builder or an Instantiate runs, Awake/OnEnable wait until every object is built.
		private static int s_DeferDepth;
		private static List<MonoBehaviour> s_PendingActivate = new List<MonoBehaviour>();

		private static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Named = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		private enum Message { Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy, OnPreRender, OnPostRender }

		// ---- registry ----

		internal static void Register( GameObject go )
		{
			s_Objects.Add( go );
		}

		internal static void Attach( GameObject go, Component comp )
		{
			comp.m_GameObject = go;
			go.m_Components.Add( comp );
			if ( comp.Ticks )
			{
				s_Ticked.Add( comp );
			}
			MonoBehaviour script = comp as MonoBehaviour;
			if ( script != null )
			{
				s_Scripts.Add( script );
				if ( go.m_WasActive )
				{
					Activate( script );
				}
			}
		}

		internal static Component AddComponent( GameObject go, Type type )
		{
			if ( type == null || !typeof( Component ).IsAssignableFrom( type ) )
			{
				Debug.LogError( "AddComponent: " + type + " is not a Component" );
				return null;
			}
			if ( type == typeof( Transform ) )
			{
				return go.m_Transform;
			}
			foreach ( RequireComponent require in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				Type required = require.m_Type0;
				if ( required != null && go.GetComponent( required ) == null )
				{
					AddComponent( go, required == typeof( Collider ) ? typeof( BoxCollider ) : required == typeof( Renderer ) ? typeof( MeshRenderer ) : required );
				}
			}
			if ( type.IsAbstract )
			{
				Debug.LogError( "AddComponent: cannot add abstract " + type.Name );
				return null;
			}
			Component comp = (Component)Activator.CreateInstance( type, true );
			Attach( go, comp );
			return comp;
		}

		internal static Type FindComponentType( string className )
		{
			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				Type type = assembly.GetType( className, false );
				if ( type != null && typeof( Component ).IsAssignableFrom( type ) )
				{
					return type;
				}
			}
			Type engineType = typeof( Engine ).Assembly.GetType( "UnityEngine." + className, false );
			return engineType != null && typeof( Component ).IsAssignableFrom( engineType ) ? engineType : null;
		}

		internal static List<Object> FindObjects( Type type )
		{
			List<Object> found = new List<Object>();
			bool gameObjects = type.IsAssignableFrom( typeof( GameObject ) );
			bool components = typeof( Component ).IsAssignableFrom( type ) || type.IsAssignableFrom( typeof( Component ) );
			foreach ( GameObject go in s_Objects )
			{
				if ( go.m_Destroyed || !go.m_WasActive )
				{
					continue;
				}
				if ( gameObjects )
				{
					found.Add( go );
				}
				if ( components )
				{
					foreach ( Component c in go.m_Components )
					{
						if ( !c.m_Destroyed && type.IsInstanceOfType( c ) )
						{
							found.Add( c );
						}
					}
				}
			}
			return found;
		}

		// ---- activation ----

		internal static void RefreshActive( GameObject go )
		{
			if ( ReferenceEquals( go, null ) )
			{
				return;
			}
			bool now = !go.m_Destroyed && go.activeInHierarchy;
			if ( now != go.m_WasActive )
			{
				go.m_WasActive = now;
				foreach ( Component c in go.m_Components.ToArray() )
				{
					MonoBehaviour script = c as MonoBehaviour;
					if ( script == null || script.m_Destroyed )
					{
						continue;
					}
					if ( now )
					{
						Activate( script );
					}
					else
					{
						if ( script.m_EnableCalled )
						{
							script.m_EnableCalled = false;
							Call( script, Message.OnDisable );
						}
						StopCoroutines( script );
					}
				}
			}
			foreach ( Transform child in go.m_Transform.m_Children.ToArray() )
			{
				RefreshActive( child.m_GameObject );
			}
		}

		private static void Activate( MonoBehaviour script )
		{
			if ( s_DeferDepth > 0 )
			{
				s_PendingActivate.Add( script );
				return;
			}
			if ( script.m_Destroyed || !script.m_GameObject.m_WasActive )
			{
				return;
			}
			if ( !script.m_Awoken )
			{
				script.m_Awoken = true;
				Call( script, Message.Awake );
			}
			if ( script.m_Enabled && !script.m_EnableCalled && !script.m_Destroyed && script.m_GameObject.m_WasActive )
			{
				script.m_EnableCalled = true;
				Call( script, Message.OnEnable );
			}
		}

		private static void FlushActivations()
		{
			while ( s_DeferDepth == 0 && s_PendingActivate.Count > 0 )
			{
				List<MonoBehaviour> pending = s_PendingActivate;
				s_PendingActivate = new List<MonoBehaviour>();
				foreach ( MonoBehaviour script in pending )
				{
					Activate( script );
				}
			}
		}

		internal static void EnabledChanged( MonoBehaviour script )
		{
			if ( !script.m_Awoken || script.m_Destroyed )
			{
				return;
			}
			if ( script.m_Enabled && !script.m_EnableCalled && script.m_GameObject.m_WasActive )
			{
				script.m_EnableCalled = true;
				Call( script, Message.OnEnable );
			}
			else if ( !script.m_Enabled && script.m_EnableCalled )
			{
				script.m_EnableCalled = false;
				Call( script, Message.OnDisable );
			}
		}

		// ---- messages ----

		private static MethodInfo[] MessagesOf( Type type )
		{
			MethodInfo[] methods;
			if ( !s_Messages.TryGetValue( type, out methods ) )
			{
				string[] names = Enum.GetNames( typeof( Message ) );
				methods = new MethodInfo[names.Length];
				for ( int i = 0; i < names.Length; i++ )
				{
					foreach ( MethodInfo m in Candidates( type, names[i] ) )
					{
						if ( m.GetParameters().Length == 0 )
						{
							methods[i] = m;
							break;
						}
					}
				}
				s_Messages[type] = methods;
			}
			return methods;
		}

		// Instance methods of that name with at most one parameter, most-derived class first.
		private static MethodInfo[] Candidates( Type type, string name )
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>( type, name );
			MethodInfo[] found;
			if ( !s_Named.TryGetValue( key, out found ) )
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for ( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
				{
					foreach ( MethodInfo m in t.GetMethods( AnyInstance ) )
					{
						if ( m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 )
						{
							list.Add( m );
						}
					}
				}
				found = list.ToArray();
				s_Named[key] = found;
			}
			return found;
		}

		private static void Call( MonoBehaviour script, Message message )
		{
			MethodInfo m = MessagesOf( script.GetType() )[(int)message];
			if ( m == null )
			{
				return;
			}
			object result = Invoke( script, m, null );
			IEnumerator routine = result as IEnumerator;
			if ( message == Message.Start && routine != null )
			{
				StartCoroutine( script, routine );
			}
		}

		private static object Invoke( object target, MethodInfo m, object[] args )
		{
			try
			{
				return m.Invoke( target, args );
			}
			catch ( TargetInvocationException e )
			{
				Debug.LogError( e.InnerException != null ? e.InnerException.ToString() : e.ToString() );
			}
			catch ( ArgumentException e )
			{
				Debug.LogError( e.ToString() );
			}
			return null;
		}

		// Every script of the object, enabled or not; a payload may go to a one-parameter method
		// or be ignored by a method without parameters.
		internal static void SendMessage( GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options )
		{
			bool received = false;
			foreach ( Component c in go.m_Components.ToArray() )
			{
				MonoBehaviour script = c as MonoBehaviour;
				if ( script == null || script.m_Destroyed )
				{
					continue;
				}
				MethodInfo[] candidates = Candidates( script.GetType(), methodName );
				MethodInfo chosen = null;
				if ( hasValue )
				{
					foreach ( MethodInfo m in candidates )
					{
						ParameterInfo[] ps = m.GetParameters();
						if ( ps.Length == 1 && Accepts( ps[0].ParameterType, value ) )
						{
							chosen = m;
							break;
						}
					}
				}
				if ( chosen == null )
				{
					foreach ( MethodInfo m in candidates )
					{
						if ( m.GetParameters().Length == 0 )
						{
							chosen = m;
							break;
						}
					}
				}
				if ( chosen == null )
				{
					continue;
				}
				received = true;
				Invoke( script, chosen, chosen.GetParameters().Length == 1 ? new object[] { value } : null );
			}
			if ( !received && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
			}
		}

		private static bool Accepts( Type parameterType, object value )
		{
			if ( value == null )
			{
				return !parameterType.IsValueType || Nullable.GetUnderlyingType( parameterType ) != null;
			}
			return parameterType.IsInstanceOfType( value );
		}

		// ---- frame loop ----

		internal static void Step( float seconds )
		{
			Time.BeginFrame( seconds );

			float fixedStep = Time.fixedDeltaTime;
			while ( fixedStep > 0f && Time.s_FixedTime + fixedStep <= Time.s_Time + 1e-6 )
			{
				Time.s_FixedTime += fixedStep;
				Time.s_InFixedStep = true;
				RunStarts();
				RunAll( Message.FixedUpdate );
				foreach ( Component c in s_Ticked.ToArray() )
				{
					if ( !c.m_Destroyed && c.m_GameObject.m_WasActive )
					{
						c.FixedTick( fixedStep );
					}
				}
				Time.s_InFixedStep = false;
			}

			RunStarts();
			RunAll( Message.Update );
			RunCoroutines();
			foreach ( Component c in s_Ticked.ToArray() )
			{
				if ( !c.m_Destroyed && c.m_GameObject.m_WasActive )
				{
					c.FrameTick( Time.deltaTime, seconds );
				}
			}
			RunAll( Message.LateUpdate );
			// Nothing is drawn, but each enabled camera's scripts hear that it renders, one camera at a
			// time: its OnPreRender, then its OnPostRender.
			foreach ( GameObject go in s_Objects.ToArray() )
			{
				if ( go.camera && go.camera.enabled )
				{
					RunAll( Message.OnPreRender, go );
					RunAll( Message.OnPostRender, go );
				}
			}
			// OnGUI runs once per frame here, whereas Unity calls it once for each GUI event,
			// which means at least a layout pass and a repaint pass every frame.
			RunAll( Message.OnGUI );
			// Destroys wait until after the render callbacks and OnGUI, so an object destroyed in
			// Update or LateUpdate still gets OnPreRender, OnPostRender and OnGUI in this frame;
			// Unity finishes destruction before rendering.
			ProcessDestroys();
			ProcessLoad();
			Input.EndFrame();
		}

		private static void RunStarts()
		{
			foreach ( MonoBehaviour script in s_Scripts.ToArray() )
			{
				if ( !script.m_Started && script.m_Awoken && script.m_Enabled && !script.m_Destroyed && script.m_GameObject.m_WasActive )
				{
					script.m_Started = true;
					Call( script, Message.Start );
				}
			}
		}

		private static void RunAll( Message message, GameObject only = null )
		{
			foreach ( MonoBehaviour script in s_Scripts.ToArray() )
			{
				if ( only != null && script.m_GameObject != only )
				{
					continue;
				}
				if ( script.m_Started && script.m_Enabled && !script.m_Destroyed && script.m_GameObject.m_WasActive )
				{
					Call( script, message );
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine )
		{
			if ( routine == null )
			{
				return null;
			}
			if ( owner.m_GameObject == null || !owner.m_GameObject.m_WasActive )
			{
				Debug.LogError( "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!" );
				return null;
			}
			Coroutine c = new Coroutine( owner, routine );
			Advance( c );
			if ( !c.m_Done )
			{
				s_Coroutines.Add( c );
			}
			return c;
		}

		private static void Advance( Coroutine c )
		{
			while ( true )
			{
				if ( c.m_Stack.Count == 0 )
				{
					c.m_Done = true;
					return;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch ( Exception e )
				{
					Debug.LogError( e.ToString() );
					c.m_Done = true;
					return;
				}
				if ( !more )
				{
					c.m_Stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if ( nested != null )
				{
					c.m_Stack.Push( nested );
					continue;
				}
				c.m_Wait = yielded;
				c.m_WaitFrame = Time.frameCount;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if ( wait != null )
				{
					c.m_WaitUntil = Time.s_Time + wait.m_Seconds;
				}
				return;
			}
		}

		private static bool Ready( Coroutine c )
		{
			object wait = c.m_Wait;
			if ( wait is WaitForSeconds )
			{
				return Time.s_Time >= c.m_WaitUntil - 1e-6;
			}
			if ( wait is WWW )
			{
				return ( (WWW)wait ).isDone;
			}
			if ( wait is AsyncOperation )
			{
				return ( (AsyncOperation)wait ).isDone;
			}
			if ( wait is Coroutine )
			{
				return ( (Coroutine)wait ).m_Done;
			}
			return Time.frameCount > c.m_WaitFrame;
		}

		private static void RunCoroutines()
		{
			foreach ( Coroutine c in s_Coroutines.ToArray() )
			{
				if ( !c.m_Done && ( c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.m_WasActive ) )
				{
					c.m_Done = true;
				}
				if ( !c.m_Done && Ready( c ) )
				{
					Advance( c );
				}
			}
			s_Coroutines.RemoveAll( c => c.m_Done );
		}

		private static void StopCoroutines( MonoBehaviour owner )
		{
			foreach ( Coroutine c in s_Coroutines )
			{
				if ( c.m_Owner == (object)owner )
				{
					c.m_Done = true;
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy( Object obj )
		{
			if ( obj == null || s_PendingDestroy.Contains( obj ) )
			{
				return;
			}
			s_PendingDestroy.Add( obj );
		}

		private static void ProcessDestroys()
		{
			while ( s_PendingDestroy.Count > 0 )
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach ( Object obj in pending )
				{
					DestroyNow( obj );
				}
			}
		}

		private static void DestroyNow( Object obj )
		{
			if ( obj.m_Destroyed )
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ( go != null )
			{
				DestroyGameObject( go );
			}
			else if ( comp is Transform )
			{
				Debug.LogError( "Can't destroy Transform component of '" + comp.name + "'." );
			}
			else if ( comp != null )
			{
				DestroyComponent( comp );
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyGameObject( GameObject go )
		{
			if ( go.m_Destroyed )
			{
				return;
			}
			foreach ( Transform child in go.m_Transform.m_Children.ToArray() )
			{
				DestroyGameObject( child.m_GameObject );
			}
			foreach ( Component c in go.m_Components.ToArray() )
			{
				if ( !( c is Transform ) )
				{
					DestroyComponent( c );
				}
			}
			go.m_Transform.SetParentKeepLocal( null );
			go.m_Transform.m_Destroyed = true;
			go.m_Destroyed = true;
			go.m_WasActive = false;
			s_Objects.Remove( go );
		}

		private static void DestroyComponent( Component comp )
		{
			if ( comp.m_Destroyed )
			{
				return;
			}
			MonoBehaviour script = comp as MonoBehaviour;
			if ( script != null )
			{
				if ( script.m_EnableCalled )
				{
					script.m_EnableCalled = false;
					Call( script, Message.OnDisable );
				}
				if ( script.m_Awoken )
				{
					Call( script, Message.OnDestroy );
				}
				StopCoroutines( script );
				s_Scripts.Remove( script );
			}
			comp.m_Destroyed = true;
			comp.m_GameObject.m_Components.Remove( comp );
			s_Ticked.Remove( comp );
		}

		// ---- level loading ----

		internal static void QueueLoad( string name, AsyncOperation operation )
		{
			s_PendingLoads.Add( new KeyValuePair<string, AsyncOperation>( name, operation ) );
		}

		private static void ProcessLoad()
		{
			if ( s_PendingLoads.Count == 0 )
			{
				return;
			}
			KeyValuePair<string, AsyncOperation> load = s_PendingLoads[0];
			s_PendingLoads.RemoveAt( 0 );
			LoadNow( load.Key );
			if ( load.Value != null )
			{
				load.Value.m_IsDone = true;
			}
		}

		// Destroys every root not kept by DontDestroyOnLoad, then builds the named scene.
		private static void LoadNow( string name )
		{
			foreach ( GameObject go in s_Objects.ToArray() )
			{
				if ( !go.m_Destroyed && go.m_Transform.m_Parent == null && !Kept( go ) )
				{
					DestroyGameObject( go );
				}
			}
			s_LoadedLevelName = name;
			Action build;
			// A name with no registered builder has already emptied the scene and is still stored
			// as the loaded level name; Unity instead logs that the level could not be loaded and
			// keeps the current one.
			if ( name != null && s_Scenes.TryGetValue( name, out build ) )
			{
				s_DeferDepth++;
				try
				{
					build();
				}
				catch ( Exception e )
				{
					Debug.LogError( e.ToString() );
				}
				finally
				{
					s_DeferDepth--;
				}
				FlushActivations();
			}
		}

		private static bool Kept( GameObject go )
		{
			if ( go.m_DontDestroyOnLoad )
			{
				return true;
			}
			foreach ( Transform child in go.m_Transform.m_Children )
			{
				if ( Kept( child.m_GameObject ) )
				{
					return true;
				}
			}
			return false;
		}

		// ---- Instantiate ----

		internal static GameObject CloneTree( GameObject original, Dictionary<Object, Object> map )
		{
			if ( map == null )
			{
				map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			}
			GameObject root;
			s_DeferDepth++;
			try
			{
				root = CloneObjects( original, null, map );
				root.name = original.name + "(Clone)";
				root.m_Transform.m_LocalPosition = original.m_Transform.position;
				root.m_Transform.m_LocalRotation = original.m_Transform.rotation;
				foreach ( KeyValuePair<Object, Object> pair in map )
				{
					Component source = pair.Key as Component;
					if ( source != null && !( source is Transform ) )
					{
						CopyFields( source, (Component)pair.Value, map );
						( (Component)pair.Value ).OnCloned( source );
					}
				}
			}
			finally
			{
				s_DeferDepth--;
			}
			FlushActivations();
			return root;
		}

		private static GameObject CloneObjects( GameObject source, Transform parent, Dictionary<Object, Object> map )
		{
			GameObject go = new GameObject( source.name );
			map[source] = go;
			map[source.m_Transform] = go.m_Transform;
			go.layer = source.layer;
			go.tag = source.tag;
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.m_Transform.SetParentKeepLocal( parent );
			go.m_Transform.m_LocalPosition = source.m_Transform.m_LocalPosition;
			go.m_Transform.m_LocalRotation = source.m_Transform.m_LocalRotation;
			go.m_Transform.m_LocalScale = source.m_Transform.m_LocalScale;
			go.m_WasActive = go.activeInHierarchy;
			foreach ( Component c in source.m_Components.ToArray() )
			{
				if ( c is Transform || c.m_Destroyed )
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance( c.GetType(), true );
				map[c] = copy;
				Attach( go, copy );
			}
			foreach ( Transform child in source.m_Transform.m_Children.ToArray() )
			{
				if ( !child.m_Destroyed )
				{
					CloneObjects( child.m_GameObject, go.m_Transform, map );
				}
			}
			return go;
		}

		// Public and private fields of the script and engine classes; engine bookkeeping is left alone.
		private static void CopyFields( Component source, Component copy, Dictionary<Object, Object> map )
		{
			for ( Type t = source.GetType(); t != typeof( Component ); t = t.BaseType )
			{
				if ( t == typeof( MonoBehaviour ) )
				{
					continue;
				}
				if ( t == typeof( Behaviour ) )
				{
					( (Behaviour)copy ).m_Enabled = ( (Behaviour)source ).m_Enabled;
					continue;
				}
				// Every instance field declared on the class is copied, including private fields
				// without SerializeField and NonSerialized ones; Unity's Instantiate copies only
				// serialized fields and leaves the rest at their initial values.
				foreach ( FieldInfo f in t.GetFields( AnyInstance ) )
				{
					if ( typeof( Delegate ).IsAssignableFrom( f.FieldType ) )
					{
						continue;
					}
					f.SetValue( copy, CopyValue( f.GetValue( source ), map, 0 ) );
				}
			}
		}

		// References into the copied tree point at the copies; arrays, lists and [Serializable]
		// classes of the game are copied as the engine's serializer would; anything else is shared.
		private static object CopyValue( object value, Dictionary<Object, Object> map, int depth )
		{
			// A null field of a [Serializable] class type stays null in the copy; Unity's
			// serializer has no null for such classes and gives the copy a new instance.
			if ( value == null )
			{
				return null;
			}
			Object obj = value as Object;
			if ( !ReferenceEquals( obj, null ) )
			{
				Object mapped;
				return map.TryGetValue( obj, out mapped ) ? mapped : obj;
			}
			Type type = value.GetType();
			if ( type.IsValueType || value is string || depth > 7 )
			{
				return value;
			}
			Array array = value as Array;
			if ( array != null )
			{
				Array arrayCopy = (Array)array.Clone();
				if ( !type.GetElementType().IsValueType && array.Rank == 1 )
				{
					for ( int i = 0; i < arrayCopy.Length; i++ )
					{
						arrayCopy.SetValue( CopyValue( array.GetValue( i ), map, depth + 1 ), i );
					}
				}
				return arrayCopy;
			}
			if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) )
			{
				IList listCopy = (IList)Activator.CreateInstance( type );
				foreach ( object item in (IList)value )
				{
					listCopy.Add( CopyValue( item, map, depth + 1 ) );
				}
				return listCopy;
			}
			if ( type.IsDefined( typeof( SerializableAttribute ), false ) && type.Assembly != typeof( object ).Assembly && !( type.Namespace ?? "" ).StartsWith( "System" ) )
			{
				object copy = s_MemberwiseClone.Invoke( value, null );
				for ( Type t = type; t != null && t != typeof( object ); t = t.BaseType )
				{
					foreach ( FieldInfo f in t.GetFields( AnyInstance ) )
					{
						if ( !typeof( Delegate ).IsAssignableFrom( f.FieldType ) )
						{
							f.SetValue( copy, CopyValue( f.GetValue( value ), map, depth + 1 ) );
						}
					}
				}
				return copy;
			}
			// Other reference types, such as dictionaries, are shared between the original and the
			// copy; Unity does not serialize them, so its copy gets its own value from the field
			// initializer.
			return value;
		}

		private static readonly MethodInfo s_MemberwiseClone = typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic );

		// ---- reset ----

		internal static void Clear()
		{
			foreach ( GameObject go in s_Objects.ToArray() )
			{
				if ( !go.m_Destroyed && go.m_Transform.m_Parent == null )
				{
					DestroyGameObject( go );
				}
			}
			s_Objects.Clear();
			s_Scripts.Clear();
			s_Ticked.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_PendingLoads.Clear();
			s_PendingActivate.Clear();
			s_DeferDepth = 0;
			s_Scenes.Clear();
			s_LoadedLevelName = "";
		}
	}
}
