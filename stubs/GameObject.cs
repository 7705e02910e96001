// Stand-in for Unity's UnityEngine.GameObject (components, active state, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a component list whose Transform sits at index 0, and registers itself with Host when
	/// constructed, marked as an asset if built inside Host's asset bracket. Active state and asset
	/// status are worked out by walking the parent chain. Component lookups scan in the order
	/// components were added. AddComponent and SetActive hand the lifecycle messages to Host.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal string m_tag = "Untagged";

		public int layer;

		public GameObject() : this( "New Game Object" )
		{
		}

		public GameObject( string name )
		{
			m_name = name ?? "";
			m_isAsset = Host.s_assetDepth > 0;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add( m_transform );
			Host.Register( this );
		}

		public GameObject( string name, params Type[] components ) : this( name )
		{
			foreach ( Type t in components )
			{
				AddComponent( t );
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is stored here, whereas Unity throws for a tag not defined in its tag
			// manager.
			set { m_tag = value; }
		}

		public bool CompareTag( string tag )
		{
			// This is a plain string comparison, whereas Unity logs an error when the tag is not
			// defined.
			return m_tag == tag;
		}

		// An asset (prefab) is created between Host.BeginAssets and EndAssets, or lies under one.
		internal bool IsAsset
		{
			get
			{
				for ( Transform t = m_transform; t != null; t = t.m_parent )
				{
					if ( t.m_gameObject.m_isAsset )
					{
						return true;
					}
				}
				return false;
			}
		}

		// Gets messages: in the scene, active in the hierarchy, not destroyed.
		internal bool IsLive
		{
			get { return !m_destroyed && activeInHierarchy && !IsAsset; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for ( Transform t = m_transform; t != null; t = t.m_parent )
				{
					if ( !t.m_gameObject.m_activeSelf )
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive( bool value )
		{
			if ( m_activeSelf == value || m_destroyed )
			{
				return;
			}
			bool was = IsLive;
			m_activeSelf = value;
			Host.LiveChanged( this, was );
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		// Adds what [RequireComponent] asks first; Awake / OnEnable run at once on a live object.
		public Component AddComponent( Type type )
		{
			if ( typeof( Transform ).IsAssignableFrom( type ) )
			{
				if ( type == typeof( RectTransform ) && !( m_transform is RectTransform ) )
				{
					ReplaceTransform( new RectTransform() );
				}
				return m_transform;
			}
			foreach ( RequireComponent req in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				foreach ( Type rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 } )
				{
					if ( rt != null && GetComponent( rt ) == null )
					{
						AddComponent( rt );
					}
				}
			}
			var c = (Component)Activator.CreateInstance( type, true );
			Attach( c );
			if ( c is MonoBehaviour mb )
			{
				Host.Wake( mb );
			}
			return c;
		}

		internal void Attach( Component c )
		{
			c.m_gameObject = this;
			m_components.Add( c );
			if ( c is MonoBehaviour mb )
			{
				Host.s_behaviours.Add( mb );
			}
		}

		void ReplaceTransform( Transform nt )
		{
			Transform old = m_transform;
			nt.m_gameObject = this;
			nt.CopyLocal( old );
			nt.m_parent = old.m_parent;
			nt.m_children.AddRange( old.m_children );
			foreach ( Transform c in nt.m_children )
			{
				c.m_parent = nt;
			}
			if ( old.m_parent != null )
			{
				old.m_parent.m_children[old.m_parent.m_children.IndexOf( old )] = nt;
			}
			m_components[0] = nt;
			m_transform = nt;
			old.m_destroyed = true;
		}

		public Component GetComponent( Type type )
		{
			foreach ( Component c in m_components )
			{
				if ( type.IsInstanceOfType( c ) )
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent( typeof( T ) );
			return ReferenceEquals( c, null ) ? default( T ) : (T)(object)c;
		}

		public Component[] GetComponents( Type type )
		{
			return m_components.FindAll( c => type.IsInstanceOfType( c ) ).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>( GetComponents( typeof( T ) ) );
		}

		internal static T[] Cast<T>( IList<Component> list )
		{
			var res = new T[list.Count];
			for ( int i = 0; i < res.Length; i++ )
			{
				res[i] = (T)(object)list[i];
			}
			return res;
		}

		// Depth first, this object first; only active objects unless includeInactive.
		internal void CollectInChildren( Type type, bool includeInactive, List<Component> res, bool first )
		{
			if ( !includeInactive && !activeInHierarchy )
			{
				return;
			}
			foreach ( Component c in m_components )
			{
				if ( type.IsInstanceOfType( c ) )
				{
					res.Add( c );
					if ( first )
					{
						return;
					}
				}
			}
			foreach ( Transform child in m_transform.m_children.ToArray() )
			{
				child.m_gameObject.CollectInChildren( type, includeInactive, res, first );
				if ( first && res.Count > 0 )
				{
					return;
				}
			}
		}

		public Component GetComponentInChildren( Type type, bool includeInactive = false )
		{
			var res = new List<Component>();
			CollectInChildren( type, includeInactive, res, true );
			return res.Count > 0 ? res[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>( false );
		}

		public T GetComponentInChildren<T>( bool includeInactive )
		{
			Component c = GetComponentInChildren( typeof( T ), includeInactive );
			return ReferenceEquals( c, null ) ? default( T ) : (T)(object)c;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>( false );
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive )
		{
			var res = new List<Component>();
			CollectInChildren( typeof( T ), includeInactive, res, false );
			return Cast<T>( res );
		}

		public T GetComponentInParent<T>()
		{
			for ( Transform t = m_transform; t != null; t = t.m_parent )
			{
				if ( t.m_gameObject.activeInHierarchy )
				{
					T c = t.m_gameObject.GetComponent<T>();
					if ( c != null )
					{
						return c;
					}
				}
			}
			return default( T );
		}

		// ---- find ----

		// An active scene object by name, or by path "a/b/c" ("/a/..." from a root).
		public static GameObject Find( string name )
		{
			string[] parts = name.TrimStart( '/' ).Split( '/' );
			bool rootOnly = name.StartsWith( "/" );
			foreach ( GameObject go in Host.LiveSceneObjects() )
			{
				if ( go.m_name != parts[0] || ( rootOnly && go.m_transform.m_parent != null ) )
				{
					continue;
				}
				Transform t = parts.Length > 1 ? go.m_transform.Find( string.Join( "/", parts, 1, parts.Length - 1 ) ) : go.m_transform;
				if ( t != null && t.m_gameObject.activeInHierarchy )
				{
					return t.m_gameObject;
				}
			}
			return null;
		}
	}
}
