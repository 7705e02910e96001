// Stand-in for Unity's player loop: the host's control surface (frames, scenes, assets, resources) and the message machinery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the static registries shared by the other stub classes: every GameObject, every
	/// MonoBehaviour, running coroutines, pending Invoke calls, pending destroys and registered
	/// resources. Frame walks the phases in order, and each message is looked up by name through
	/// reflection, with the result cached per type and name. Each behaviour carries flags for
	/// awoken, enabled and started, so that Awake and Start run once and OnEnable and OnDisable
	/// alternate. While a scene loads or s_building is above zero, Awake and OnEnable wait.
	/// Destroyed objects are only flagged at first and are dropped from the lists by Compact.
	/// </summary>
	public static class Host
	{
		// Builds the scene of that name (called by SceneManager.LoadScene); Awake / OnEnable wait until it returns.
		public static Action<string> SceneLoader;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int s_assetDepth;
		internal static int s_building;
		internal static bool s_loading;
		static bool s_inFrame;
		static string s_pendingScene;
		internal static string s_sceneName = "";
		static double s_fixedAccum;

		internal sealed class Invocation
		{
			internal MonoBehaviour m_owner;
			internal string m_method;
			internal double m_due;
			internal float m_rate;   // < 0: once
			internal bool m_cancelled;
		}

		// ---- the host's surface ----

		// GameObjects created in between are assets (prefabs): no messages, not in the scene, survive scene loads.
		public static void BeginAssets()
		{
			s_assetDepth++;
		}

		public static void EndAssets()
		{
			if ( s_assetDepth > 0 )
			{
				s_assetDepth--;
			}
		}

		public static void RegisterResource( string name, Object asset )
		{
			s_resources[name] = asset;
		}

		internal static Object GetResource( string name )
		{
			return s_resources.TryGetValue( name, out Object o ) && !Object.IsDead( o ) ? o : null;
		}

		// Scene objects not destroyed (active or not, roots and children), in creation order.
		public static IEnumerable<GameObject> SceneObjects
		{
			get { return LiveSceneObjects(); }
		}

		internal static List<GameObject> LiveSceneObjects()
		{
			return s_objects.FindAll( g => !g.m_destroyed && !g.IsAsset );
		}

		internal static void Register( GameObject go )
		{
			s_objects.Add( go );
		}

		public static void Frames( int n )
		{
			for ( int i = 0; i < n; i++ )
			{
				Frame();
			}
		}

		// One frame of 0.02 s * Time.timeScale: Start of new scripts, FixedUpdate + physics (per 0.02 s of game time),
		// Update, coroutines, invokes, LateUpdate, end-of-frame coroutines, pending destroys, then a pending scene load.
		public static void Frame()
		{
			s_inFrame = true;
			try
			{
				Time.frameCount++;
				Time.s_realtime += Time.FrameLength;
				float dt = Time.FrameLength * Time.timeScale;
				Time.s_deltaTime = dt;
				Time.s_time += dt;
				RunStarts();
				float fdt = Time.fixedDeltaTime;
				if ( dt > 0f && fdt > 0f )
				{
					s_fixedAccum += dt;
					while ( s_fixedAccum >= fdt - 1e-6 )
					{
						s_fixedAccum -= fdt;
						Time.s_inFixedStep = true;
						try
						{
							RunMessage( "FixedUpdate" );
							Physics.Step();
						}
						finally
						{
							Time.s_inFixedStep = false;
						}
					}
				}
				RunStarts();
				RunMessage( "Update" );
				RunCoroutines( 0 );
				RunInvokes();
				RunMessage( "LateUpdate" );
				RunCoroutines( 2 );
				RunDestroys();
				Compact();
			}
			finally
			{
				s_inFrame = false;
			}
			if ( s_pendingScene != null )
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadSceneNow( scene );
			}
		}

		// Destroys everything (scene and assets), clears resources, time back to 0.
		public static void Reset()
		{
			foreach ( GameObject go in s_objects.ToArray() )
			{
				if ( !go.m_destroyed && go.m_transform.m_parent == null )
				{
					DestroyGameObject( go );
				}
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingDestroy.Clear();
			s_resources.Clear();
			s_assetDepth = s_building = 0;
			s_loading = s_inFrame = false;
			s_pendingScene = null;
			s_sceneName = "";
			s_fixedAccum = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		// ---- scenes ----

		internal static void LoadScene( string name )
		{
			if ( s_inFrame )
			{
				s_pendingScene = name;
			}
			else
			{
				// Outside a frame the load happens at once, while Unity's SceneManager.LoadScene
				// completes only in the following frame.
				LoadSceneNow( name );
			}
		}

		static void LoadSceneNow( string name )
		{
			foreach ( GameObject go in LiveSceneObjects() )
			{
				if ( !go.m_destroyed && go.m_transform.m_parent == null )
				{
					DestroyGameObject( go );
				}
			}
			s_pendingDestroy.RemoveAll( p => p.Key.m_destroyed );
			Compact();
			s_sceneName = name;
			s_loading = true;
			try
			{
				if ( SceneLoader == null )
				{
					Debug.LogError( "Host.SceneLoader is not set: scene '" + name + "' stays empty" );
				}
				else
				{
					SceneLoader( name );
				}
			}
			finally
			{
				s_loading = false;
			}
			foreach ( GameObject go in LiveSceneObjects() )
			{
				foreach ( Component c in go.m_components.ToArray() )
				{
					if ( c is MonoBehaviour mb && !mb.m_destroyed && go.IsLive )
					{
						AwakeEnable( mb );
					}
				}
			}
		}

		// ---- messages ----

		static bool Deferred
		{
			get { return s_loading || s_building > 0; }
		}

		// A message method by name whatever its access, the most derived first (0 or 1 parameter).
		static MethodInfo FindMessage( Type type, string name )
		{
			if ( s_messages.TryGetValue( ( type, name ), out MethodInfo found ) )
			{
				return found;
			}
			for ( Type t = type; t != null && t != typeof( MonoBehaviour ) && found == null; t = t.BaseType )
			{
				foreach ( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if ( m.Name == name && m.GetParameters().Length <= 1 && ( found == null || m.GetParameters().Length > found.GetParameters().Length ) )
					{
						found = m;
					}
				}
			}
			s_messages[( type, name )] = found;
			return found;
		}

		internal static MethodInfo FindMethod( Type type, string name, bool withArg )
		{
			for ( Type t = type; t != null; t = t.BaseType )
			{
				foreach ( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if ( m.Name == name && m.GetParameters().Length == ( withArg ? 1 : 0 ) )
					{
						return m;
					}
				}
			}
			return null;
		}

		internal static bool HasMessage( MonoBehaviour mb, string name )
		{
			return FindMessage( mb.GetType(), name ) != null;
		}

		// Calls the message; an exception in a script is logged and the frame goes on, as in Unity.
		internal static object Send( MonoBehaviour mb, string name, object arg = null )
		{
			MethodInfo m = FindMessage( mb.GetType(), name );
			return m == null ? null : Call( mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null );
		}

		static object Call( MonoBehaviour mb, MethodInfo m, object[] args )
		{
			try
			{
				return m.Invoke( mb, args );
			}
			catch ( TargetInvocationException e )
			{
				Debug.LogException( e.InnerException ?? e );
			}
			catch ( ArgumentException e )
			{
				Debug.LogException( e );
			}
			return null;
		}

		// To every script on the object, enabled or not, while the object is active.
		internal static void SendToObject( GameObject go, string name, object arg )
		{
			foreach ( Component c in go.m_components.ToArray() )
			{
				if ( c is MonoBehaviour mb && !mb.m_destroyed && go.IsLive )
				{
					Send( mb, name, arg );
				}
			}
		}

		static void AwakeEnable( MonoBehaviour mb )
		{
			if ( !mb.m_hostAwoken )
			{
				mb.m_hostAwoken = true;
				Send( mb, "Awake" );
			}
			if ( mb.m_enabled && !mb.m_hostEnabled && !mb.m_destroyed && mb.m_gameObject.IsLive )
			{
				mb.m_hostEnabled = true;
				Send( mb, "OnEnable" );
			}
		}

		static void Disable( MonoBehaviour mb )
		{
			if ( mb.m_hostEnabled )
			{
				mb.m_hostEnabled = false;
				Send( mb, "OnDisable" );
			}
		}

		// A script added to a live object wakes at once (outside a scene load or an Instantiate).
		internal static void Wake( MonoBehaviour mb )
		{
			if ( !Deferred && mb.m_gameObject.IsLive )
			{
				AwakeEnable( mb );
			}
		}

		internal static void Activate( GameObject go )
		{
			if ( !Deferred && go.IsLive )
			{
				ActivateTree( go );
			}
		}

		static void ActivateTree( GameObject go )
		{
			foreach ( Component c in go.m_components.ToArray() )
			{
				if ( c is MonoBehaviour mb && !mb.m_destroyed && go.IsLive )
				{
					AwakeEnable( mb );
				}
			}
			foreach ( Transform child in go.m_transform.m_children.ToArray() )
			{
				if ( child.m_gameObject.IsLive )
				{
					ActivateTree( child.m_gameObject );
				}
			}
		}

		static void DeactivateTree( GameObject go )
		{
			foreach ( Component c in go.m_components.ToArray() )
			{
				if ( c is MonoBehaviour mb )
				{
					Disable( mb );
					StopCoroutines( mb );
				}
			}
			foreach ( Transform child in go.m_transform.m_children.ToArray() )
			{
				DeactivateTree( child.m_gameObject );
			}
		}

		// After SetActive or a new parent: OnEnable / OnDisable down the hierarchy as activeInHierarchy changed.
		internal static void LiveChanged( GameObject go, bool was )
		{
			bool now = go.IsLive;
			if ( now && !was )
			{
				Activate( go );
			}
			else if ( was && !now )
			{
				DeactivateTree( go );
			}
		}

		internal static void EnabledChanged( MonoBehaviour mb )
		{
			if ( mb.m_enabled )
			{
				Wake( mb );
			}
			else
			{
				Disable( mb );
			}
		}

		// ---- the frame's phases ----

		static void RunStarts()
		{
			foreach ( MonoBehaviour mb in s_behaviours.ToArray() )
			{
				if ( !mb.m_hostStarted && mb.m_hostEnabled && !mb.m_destroyed && mb.m_gameObject.IsLive )
				{
					mb.m_hostStarted = true;
					if ( Send( mb, "Start" ) is IEnumerator routine )
					{
						mb.StartCoroutine( routine );
					}
				}
			}
		}

		static void RunMessage( string name )
		{
			foreach ( MonoBehaviour mb in s_behaviours.FindAll( b => b.m_hostStarted && HasMessage( b, name ) ) )
			{
				if ( mb.m_hostEnabled && !mb.m_destroyed && mb.m_gameObject.IsLive )
				{
					Send( mb, name );
				}
			}
		}

		// phase 0: after Update (null, WaitForSeconds, a finished Coroutine); 2: end of frame.
		static void RunCoroutines( int phase )
		{
			foreach ( Coroutine c in s_coroutines.ToArray() )
			{
				if ( c.m_done )
				{
					continue;
				}
				if ( c.m_owner.m_destroyed || !c.m_owner.m_gameObject.IsLive )
				{
					c.m_done = true;
					continue;
				}
				object w = c.m_wait;
				bool ready;
				if ( w is WaitForEndOfFrame )
				{
					ready = phase == 2;
				}
				else if ( phase != 0 || c.m_lastFrame == Time.frameCount )
				{
					ready = false;
				}
				else if ( w is WaitForSeconds )
				{
					ready = Time.s_time >= c.m_resumeAt - 1e-6;
				}
				else
				{
					ready = !( w is Coroutine sub ) || sub.m_done;
				}
				if ( ready )
				{
					Step( c );
				}
			}
			s_coroutines.RemoveAll( c => c.m_done );
		}

		internal static void Step( Coroutine c )
		{
			c.m_lastFrame = Time.frameCount;
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch ( Exception e )
			{
				Debug.LogException( e );
				c.m_done = true;
				return;
			}
			if ( c.m_done )
			{
				return;
			}
			if ( !more )
			{
				c.m_done = true;
				return;
			}
			object w = c.m_routine.Current;
			if ( w is IEnumerator nested )
			{
				w = c.m_owner.StartCoroutine( nested );
			}
			c.m_wait = w;
			if ( w is WaitForSeconds ws )
			{
				c.m_resumeAt = Time.s_time + ws.m_seconds;
			}
		}

		internal static void StopCoroutines( MonoBehaviour mb )
		{
			foreach ( Coroutine c in s_coroutines )
			{
				if ( ReferenceEquals( c.m_owner, mb ) )
				{
					c.m_done = true;
				}
			}
		}

		static void RunInvokes()
		{
			foreach ( Invocation inv in s_invokes.ToArray() )
			{
				if ( inv.m_cancelled )
				{
					continue;
				}
				if ( inv.m_owner.m_destroyed )
				{
					inv.m_cancelled = true;
					continue;
				}
				if ( !inv.m_owner.m_gameObject.IsLive || Time.s_time + 1e-6 < inv.m_due )
				{
					continue;
				}
				if ( inv.m_rate < 0f )
				{
					inv.m_cancelled = true;
				}
				else
				{
					inv.m_due = Math.Max( inv.m_due + inv.m_rate, Time.s_time + ( inv.m_rate > 0f ? 0 : 1e-9 ) );
				}
				MethodInfo m = FindMethod( inv.m_owner.GetType(), inv.m_method, false );
				if ( m == null )
				{
					Debug.LogError( "Trying to Invoke method: " + inv.m_owner.GetType().Name + "." + inv.m_method + " couldn't be called." );
					inv.m_cancelled = true;
					continue;
				}
				Call( inv.m_owner, m, null );
			}
			s_invokes.RemoveAll( i => i.m_cancelled );
		}

		// ---- destroy ----

		internal static void QueueDestroy( Object o, float t )
		{
			s_pendingDestroy.Add( new KeyValuePair<Object, double>( o, Time.s_time + Math.Max( 0f, t ) ) );
		}

		static void RunDestroys()
		{
			for ( int round = 0; round < 16; round++ )
			{
				var ready = s_pendingDestroy.FindAll( p => p.Key.m_destroyed || p.Value <= Time.s_time + 1e-6 );
				if ( ready.Count == 0 )
				{
					break;
				}
				s_pendingDestroy.RemoveAll( p => p.Key.m_destroyed || p.Value <= Time.s_time + 1e-6 );
				foreach ( var p in ready )
				{
					DestroyNow( p.Key );
				}
			}
		}

		internal static void DestroyNow( Object o )
		{
			if ( o.m_destroyed )
			{
				return;
			}
			if ( o is GameObject go )
			{
				DestroyGameObject( go );
			}
			else if ( o is Transform )
			{
				Debug.LogError( "Can't destroy Transform component of '" + o.name + "'. Destroy the GameObject instead." );
			}
			else if ( o is Component c )
			{
				if ( c is MonoBehaviour mb )
				{
					Disable( mb );
					if ( mb.m_hostAwoken )
					{
						Send( mb, "OnDestroy" );
					}
					StopCoroutines( mb );
				}
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove( c );
			}
			else
			{
				o.m_destroyed = true;
			}
		}

		// OnDisable (while active), OnDestroy (scripts that woke), then the whole hierarchy is gone.
		static void DestroyGameObject( GameObject go )
		{
			var tree = new List<GameObject>();
			Collect( go, tree );
			if ( go.IsLive )
			{
				DeactivateTree( go );
			}
			foreach ( GameObject g in tree )
			{
				foreach ( Component c in g.m_components.ToArray() )
				{
					if ( c is MonoBehaviour mb && mb.m_hostAwoken && !mb.m_destroyed )
					{
						Send( mb, "OnDestroy" );
					}
				}
			}
			Transform t = go.m_transform;
			if ( t.m_parent != null )
			{
				t.m_parent.m_children.Remove( t );
				t.m_parent = null;
			}
			foreach ( GameObject g in tree )
			{
				g.m_destroyed = true;
				foreach ( Component c in g.m_components )
				{
					c.m_destroyed = true;
					if ( c is MonoBehaviour mb )
					{
						StopCoroutines( mb );
					}
				}
			}
		}

		static void Collect( GameObject go, List<GameObject> list )
		{
			list.Add( go );
			foreach ( Transform c in go.m_transform.m_children.ToArray() )
			{
				Collect( c.m_gameObject, list );
			}
		}

		static void Compact()
		{
			s_objects.RemoveAll( g => g.m_destroyed );
			s_behaviours.RemoveAll( b => b.m_destroyed );
		}
	}
}
