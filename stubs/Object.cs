// Stand-in for Unity's UnityEngine.Object (engine object model: names, ids, Unity null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Engine objects get an id counted up from one, a name, and a destroyed flag that makes them
	/// compare equal to null. Instantiate deep-copies scene objects through Cloner and
	/// shallow-copies anything else. Destroy and DestroyImmediate hand objects to the host, and the
	/// Find methods search the host's live scene objects.
	/// </summary>
	public class Object
	{
		static int s_nextId;
		internal int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		internal string m_name = "";

		public Object()
		{
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value ?? ""; }
		}

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		// A destroyed object compares equal to null, as in Unity.
		internal static bool IsDead( Object o )
		{
			return ReferenceEquals( o, null ) || o.m_destroyed;
		}

		public static bool operator ==( Object a, Object b )
		{
			bool an = ReferenceEquals( a, null ), bn = ReferenceEquals( b, null );
			if ( an && bn )
			{
				return true;
			}
			if ( bn )
			{
				return a.m_destroyed;
			}
			if ( an )
			{
				return b.m_destroyed;
			}
			return ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		public static implicit operator bool( Object o )
		{
			return !IsDead( o );
		}

		public override bool Equals( object other )
		{
			if ( other != null && !( other is Object ) )
			{
				return false;
			}
			return this == ( other as Object );
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- Instantiate ----

		public static Object Instantiate( Object original )
		{
			return Cloner.Clone( original, null, false, default( Vector3 ), default( Quaternion ) );
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			return Cloner.Clone( original, null, true, position, rotation );
		}

		public static Object Instantiate( Object original, Transform parent )
		{
			return Cloner.Clone( original, parent, false, default( Vector3 ), default( Quaternion ) );
		}

		public static T Instantiate<T>( T original ) where T : Object
		{
			return (T)Instantiate( (Object)original );
		}

		public static T Instantiate<T>( T original, Vector3 position, Quaternion rotation ) where T : Object
		{
			return (T)Instantiate( (Object)original, position, rotation );
		}

		public static T Instantiate<T>( T original, Transform parent ) where T : Object
		{
			return (T)Instantiate( (Object)original, parent );
		}

		// Non-scene objects (materials, clips...) are copied member by member.
		internal Object ShallowClone()
		{
			// MemberwiseClone shares reference-typed fields, so a cloned Material shares its
			// colour and offset tables with the original and a SetColor on one shows on the other,
			// unlike Unity's Instantiate, which gives the copy its own data.
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceId = ++s_nextId;
			copy.m_name = m_name + "(Clone)";
			return copy;
		}

		// ---- Destroy ----

		// At the end of the current frame, or after t seconds of game time.
		public static void Destroy( Object obj, float t = 0f )
		{
			if ( IsDead( obj ) || !CanDestroy( obj, false ) )
			{
				return;
			}
			Host.QueueDestroy( obj, t );
		}

		public static void DestroyImmediate( Object obj, bool allowDestroyingAssets = false )
		{
			if ( IsDead( obj ) || !CanDestroy( obj, allowDestroyingAssets ) )
			{
				return;
			}
			Host.DestroyNow( obj );
		}

		public static void DestroyObject( Object obj, float t = 0f )
		{
			Destroy( obj, t );
		}

		static bool CanDestroy( Object obj, bool allowAssets )
		{
			GameObject go = obj as GameObject ?? ( obj is Component c ? c.m_gameObject : null );
			if ( go != null && go.IsAsset && !allowAssets )
			{
				Debug.LogError( "Destroying assets is not permitted to avoid data loss: " + obj.name );
				return false;
			}
			return true;
		}

		// ---- Find ----

		public static Object FindObjectOfType( Type type )
		{
			Object[] all = FindAll( type, true );
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType( Type type )
		{
			return FindAll( type, false );
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType( typeof( T ) );
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindAll( typeof( T ), false );
			T[] res = new T[all.Length];
			Array.Copy( all, res, all.Length );
			return res;
		}

		// Active scene objects only (no assets, nothing inactive), in creation order.
		static Object[] FindAll( Type type, bool first )
		{
			var res = new List<Object>();
			foreach ( GameObject go in Host.LiveSceneObjects() )
			{
				if ( !go.activeInHierarchy )
				{
					continue;
				}
				if ( type.IsInstanceOfType( go ) )
				{
					res.Add( go );
				}
				foreach ( Component c in go.m_components )
				{
					if ( type.IsInstanceOfType( c ) )
					{
						res.Add( c );
					}
				}
				if ( first && res.Count > 0 )
				{
					break;
				}
			}
			return res.ToArray();
		}
	}
}

namespace UnityEngine
{
	using System.Collections;
	using System.Reflection;
	using System.Runtime.CompilerServices;

	// Instantiate's deep copy: the hierarchy with new components of the same types (constructors run),
	// then the serialized fields, references into the copied hierarchy pointed at the copies.
	internal static class Cloner
	{
		internal static Object Clone( Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot )
		{
			if ( Object.IsDead( original ) )
			{
				throw new ArgumentException( "The Object you want to instantiate is null." );
			}
			GameObject src = original as GameObject ?? ( original is Component oc ? oc.m_gameObject : null );
			if ( src == null )
			{
				return original.ShallowClone();
			}
			var map = new Dictionary<object, object>( ReferenceEqualityComparer.Instance );
			var pairs = new List<Component>();
			GameObject copy;
			Host.s_building++;
			try
			{
				copy = Structure( src, map, pairs );
				copy.m_name = src.m_name + "(Clone)";
				for ( int i = 0; i < pairs.Count; i += 2 )
				{
					CopyFields( pairs[i], pairs[i + 1], map, 0 );
				}
				Transform st = src.transform, t = copy.transform;
				if ( hasPose )
				{
					t.SetParent( parent, false );
					t.position = pos;
					t.rotation = rot;
				}
				else if ( parent != null )
				{
					t.SetParent( parent, false );
				}
				else
				{
					t.position = st.position;
					t.rotation = st.rotation;
				}
			}
			finally
			{
				Host.s_building--;
			}
			Host.Activate( copy );
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject Structure( GameObject src, Dictionary<object, object> map, List<Component> pairs )
		{
			var go = new GameObject( src.m_name );
			if ( src.transform is RectTransform )
			{
				go.AddComponent<RectTransform>();
			}
			go.m_tag = src.m_tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			Transform st = src.transform, dt = go.transform;
			map[st] = dt;
			dt.CopyLocal( st );
			foreach ( Component c in src.m_components.ToArray() )
			{
				if ( c is Transform )
				{
					continue;
				}
				var nc = (Component)Activator.CreateInstance( c.GetType(), true );
				if ( c is Behaviour b )
				{
					( (Behaviour)nc ).m_enabled = b.m_enabled;
				}
				go.Attach( nc );
				map[c] = nc;
				pairs.Add( c );
				pairs.Add( nc );
			}
			foreach ( Transform child in st.m_children.ToArray() )
			{
				GameObject cc = Structure( child.gameObject, map, pairs );
				cc.transform.m_parent = dt;
				dt.m_children.Add( cc.transform );
			}
			return go;
		}

		static bool IsBase( Type t )
		{
			return t == null || t == typeof( object ) || t == typeof( Object ) || t == typeof( Component )
				|| t == typeof( Behaviour ) || t == typeof( MonoBehaviour ) || t == typeof( Transform );
		}

		// Scripts: public and [SerializeField] fields; engine types: all their fields. Readonly,
		// [NonSerialized] and delegate fields keep what the constructor gave them.
		internal static void CopyFields( object src, object dst, Dictionary<object, object> map, int depth )
		{
			for ( Type t = src.GetType(); !IsBase( t ); t = t.BaseType )
			{
				bool engine = t.Assembly == typeof( Object ).Assembly;
				foreach ( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if ( f.IsInitOnly || f.IsDefined( typeof( NonSerializedAttribute ), false ) )
					{
						continue;
					}
					if ( !engine && !f.IsPublic && !f.IsDefined( typeof( SerializeField ), false ) )
					{
						continue;
					}
					if ( CopyValue( f.GetValue( src ), map, depth, out object v ) )
					{
						f.SetValue( dst, v );
					}
				}
			}
		}

		static bool CopyValue( object v, Dictionary<object, object> map, int depth, out object result )
		{
			result = v;
			// A null field stays null in the copy, while Unity's serializer fills a null field of
			// a serializable class with a new instance.
			if ( v == null )
			{
				return true;
			}
			if ( v is Delegate )
			{
				return false;
			}
			if ( v is Object o )
			{
				result = map.TryGetValue( o, out object m ) ? m : o;
				return true;
			}
			Type t = v.GetType();
			if ( t.IsValueType || v is string )
			{
				return true;
			}
			// A plain object, array or list reached twice maps to one copy, so references shared
			// in the original stay shared in the clone; Unity serializes such values inline and
			// gives each field its own copy.
			if ( map.TryGetValue( v, out object done ) )
			{
				result = done;
				return true;
			}
			if ( depth > 16 )
			{
				return false;
			}
			if ( t.IsArray )
			{
				Type et = t.GetElementType();
				if ( typeof( Delegate ).IsAssignableFrom( et ) || t.GetArrayRank() != 1 )
				{
					return false;
				}
				var a = (Array)v;
				Array na = Array.CreateInstance( et, a.Length );
				map[v] = na;
				for ( int i = 0; i < a.Length; i++ )
				{
					if ( CopyValue( a.GetValue( i ), map, depth + 1, out object e ) )
					{
						na.SetValue( e, i );
					}
				}
				result = na;
				return true;
			}
			if ( t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> ) )
			{
				if ( typeof( Delegate ).IsAssignableFrom( t.GetGenericArguments()[0] ) )
				{
					return false;
				}
				var nl = (IList)Activator.CreateInstance( t );
				map[v] = nl;
				foreach ( object e in (IList)v )
				{
					nl.Add( CopyValue( e, map, depth + 1, out object ne ) ? ne : null );
				}
				result = nl;
				return true;
			}
			if ( ( t.Namespace ?? "" ).StartsWith( "System" ) || ( ( t.Attributes & TypeAttributes.Serializable ) == 0 && t.Assembly != typeof( Object ).Assembly ) )
			{
				return false;
			}
			object n;
			try
			{
				n = Activator.CreateInstance( t, true );
			}
			catch ( Exception )
			{
				n = RuntimeHelpers.GetUninitializedObject( t );
			}
			map[v] = n;
			CopyFields( v, n, map, depth + 1 );
			result = n;
			return true;
		}
	}
}
