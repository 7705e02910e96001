// Stand-in for Unity's physics (colliders as world-space boxes, Rigidbody, Collision, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Colliders act as world-aligned boxes, a rotated BoxCollider as the larger box around its
	/// turned corners, where Unity uses the exact shape. Step moves bodies, then sends trigger and
	/// collision messages for overlapping boxes, and raycasts test the same boxes.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds( Vector3 center, Vector3 size )
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size
		{
			get { return extents * 2f; }
			set { extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}

		// Overlap with some volume (touching faces do not count).
		public bool Intersects( Bounds o )
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			// Unity's Bounds.Intersects compares with <= and >=, so boxes that only touch do
			// intersect there.
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
		}
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		// The world-space box of the collider.
		public Bounds bounds
		{
			get { return ComputeBounds(); }
		}

		internal virtual Bounds ComputeBounds()
		{
			return new Bounds( transform.position, Vector3.zero );
		}

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for ( Transform t = transform; t != null; t = t.m_parent )
				{
					Rigidbody rb = t.m_gameObject.GetComponent<Rigidbody>();
					if ( rb != null )
					{
						return rb;
					}
				}
				return null;
			}
		}
	}

	// center / size in the object's local space; in the world it is the box around the transformed corners.
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds ComputeBounds()
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			Vector3 lo = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue ), hi = -lo;
			for ( int i = 0; i < 8; i++ )
			{
				Vector3 p = t.TransformPoint( center + new Vector3( ( i & 1 ) == 0 ? -h.x : h.x, ( i & 2 ) == 0 ? -h.y : h.y, ( i & 4 ) == 0 ? -h.z : h.z ) );
				lo = Physics.Min( lo, p );
				hi = Physics.Max( hi, p );
			}
			return new Bounds( ( lo + hi ) * 0.5f, hi - lo );
		}
	}

	// Moves its transform by velocity each physics step unless kinematic or asleep; no gravity, no contact response.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		bool m_sleeping;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// A body that is not kinematic stops at solid boxes, as Unity's contacts stop it (sliding along the free axis).
		public void MovePosition( Vector3 p )
		{
			transform.position = isKinematic ? p : Physics.Slide( this, p );
		}

		public void MoveRotation( Quaternion q )
		{
			transform.rotation = q;
		}

		public void Sleep()
		{
			m_sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		internal void Integrate( float dt )
		{
			if ( isKinematic || ( m_sleeping && velocity == Vector3.zero && angularVelocity == Vector3.zero ) )
			{
				return;
			}
			m_sleeping = false;
			Transform t = transform;
			t.position += velocity * dt;
			if ( angularVelocity != Vector3.zero )
			{
				t.rotation = Quaternion.Euler( angularVelocity * ( dt * 57.29578f ) ) * t.rotation;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	// What OnCollision* receives: the other collider, its object (its Rigidbody's when it has one) and the contact.
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;

		public GameObject gameObject
		{
			get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody
		{
			get { return collider == null ? null : collider.attachedRigidbody; }
		}

		// The Rigidbody's transform when the collider has one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : collider == null ? null : collider.transform;
			}
		}
	}

	public static class Physics
	{
		sealed class Pair
		{
			public Collider a, b;
		}

		static readonly Dictionary<long, Pair> s_pairs = new Dictionary<long, Pair>();

		internal static Vector3 Min( Vector3 a, Vector3 b )
		{
			return new Vector3( Mathf.Min( a.x, b.x ), Mathf.Min( a.y, b.y ), Mathf.Min( a.z, b.z ) );
		}

		internal static Vector3 Max( Vector3 a, Vector3 b )
		{
			return new Vector3( Mathf.Max( a.x, b.x ), Mathf.Max( a.y, b.y ), Mathf.Max( a.z, b.z ) );
		}

		static float Axis( Vector3 v, int k )
		{
			return k == 0 ? v.x : k == 1 ? v.y : v.z;
		}

		internal static void Reset()
		{
			s_pairs.Clear();
		}

		static bool Usable( Collider c )
		{
			return !c.m_destroyed && c.enabled && c.m_gameObject.IsLive;
		}

		static List<Collider> LiveColliders()
		{
			var res = new List<Collider>();
			foreach ( GameObject go in Host.s_objects.ToArray() )
			{
				if ( go.IsLive )
				{
					foreach ( Component c in go.m_components )
					{
						if ( c is Collider col && col.enabled )
						{
							res.Add( col );
						}
					}
				}
			}
			return res;
		}

		// One step: Rigidbodies move, then overlapping boxes get OnTriggerEnter/Stay/Exit (either is a trigger)
		// or OnCollisionEnter/Stay/Exit. Colliders of one Rigidbody or one object do not meet.
		internal static void Step()
		{
			foreach ( GameObject go in Host.s_objects.ToArray() )
			{
				if ( go.IsLive && go.GetComponent<Rigidbody>() is Rigidbody rb )
				{
					rb.Integrate( Time.fixedDeltaTime );
				}
			}
			List<Collider> cols = LiveColliders();
			var boxes = new Bounds[cols.Count];
			var rbs = new Rigidbody[cols.Count];
			var order = new int[cols.Count];
			for ( int i = 0; i < cols.Count; i++ )
			{
				boxes[i] = cols[i].bounds;
				rbs[i] = cols[i].attachedRigidbody;
				order[i] = i;
			}
			Array.Sort( order, ( x, y ) => boxes[x].min.x.CompareTo( boxes[y].min.x ) );
			var seen = new HashSet<long>();
			for ( int oi = 0; oi < order.Length; oi++ )
			{
				int i = order[oi];
				float maxX = boxes[i].max.x;
				for ( int oj = oi + 1; oj < order.Length && boxes[order[oj]].min.x < maxX; oj++ )
				{
					int j = order[oj];
					Collider a = cols[i], b = cols[j];
					// Pairs are tested whether or not either side has a Rigidbody, so two static
					// colliders also get messages; Unity sends them only when at least one side
					// has a Rigidbody.
					if ( a.m_gameObject == b.m_gameObject || ( rbs[i] != null && rbs[i] == rbs[j] ) || !boxes[i].Intersects( boxes[j] ) )
					{
						continue;
					}
					if ( a.m_instanceId > b.m_instanceId )
					{
						Collider t = a;
						a = b;
						b = t;
					}
					long key = ( (long)a.m_instanceId << 32 ) | (uint)b.m_instanceId;
					seen.Add( key );
					bool entered = !s_pairs.TryGetValue( key, out Pair p );
					if ( entered )
					{
						p = new Pair { a = a, b = b };
						s_pairs[key] = p;
					}
					Notify( p, entered ? "Enter" : "Stay" );
				}
			}
			foreach ( var kv in new List<KeyValuePair<long, Pair>>( s_pairs ) )
			{
				if ( !seen.Contains( kv.Key ) )
				{
					s_pairs.Remove( kv.Key );
					if ( Usable( kv.Value.a ) && Usable( kv.Value.b ) )
					{
						Notify( kv.Value, "Exit" );
					}
				}
			}
		}

		static void Notify( Pair p, string phase )
		{
			if ( !Usable( p.a ) || !Usable( p.b ) )
			{
				return;
			}
			if ( p.a.isTrigger || p.b.isTrigger )
			{
				SendTo( p.a, "OnTrigger" + phase, p.b );
				SendTo( p.b, "OnTrigger" + phase, p.a );
			}
			else
			{
				SendTo( p.a, "OnCollision" + phase, MakeCollision( p.a, p.b ) );
				SendTo( p.b, "OnCollision" + phase, MakeCollision( p.b, p.a ) );
			}
		}

		// To the collider's object and to its Rigidbody's object when that is another one.
		static void SendTo( Collider self, string message, object arg )
		{
			if ( !Usable( self ) )
			{
				return;
			}
			GameObject go = self.m_gameObject;
			Rigidbody rb = self.attachedRigidbody;
			Host.SendToObject( go, message, arg );
			if ( rb != null && rb.m_gameObject != go )
			{
				Host.SendToObject( rb.m_gameObject, message, arg );
			}
		}

		static Collision MakeCollision( Collider self, Collider other )
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 lo = Max( a.min, b.min ), hi = Min( a.max, b.max );
			Vector3 d = a.center - b.center;
			// The normal is only ever along x or z and the point is the middle of the overlap box,
			// while Unity reports real contact points and normals, which may point along y.
			Vector3 n = Mathf.Abs( d.x ) >= Mathf.Abs( d.z ) ? new Vector3( Mathf.Sign( d.x ), 0f, 0f ) : new Vector3( 0f, 0f, Mathf.Sign( d.z ) );
			return new Collision
			{
				collider = other,
				rigidbody = other.attachedRigidbody,
				contacts = new[] { new ContactPoint { point = ( lo + hi ) * 0.5f, normal = n } }
			};
		}

		// Where rb may go toward p: not into another object's solid box that its own solid boxes do not touch already.
		internal static Vector3 Slide( Rigidbody rb, Vector3 p )
		{
			Vector3 from = rb.transform.position;
			var own = new List<Bounds>();
			var others = new List<Bounds>();
			foreach ( Collider c in LiveColliders() )
			{
				if ( !c.isTrigger )
				{
					( c.attachedRigidbody == rb ? own : others ).Add( c.bounds );
				}
			}
			foreach ( Vector3 to in new[] { p, new Vector3( p.x, p.y, from.z ), new Vector3( from.x, p.y, p.z ) } )
			{
				bool free = true;
				foreach ( Bounds b in own )
				{
					Bounds moved = new Bounds( b.center + to - from, b.size );
					foreach ( Bounds o in others )
					{
						free &= !moved.Intersects( o ) || b.Intersects( o );
					}
				}
				if ( free )
				{
					return to;
				}
			}
			return new Vector3( from.x, p.y, from.z );
		}

		// ---- raycasts (triggers included) ----

		static bool Hit( Ray ray, Bounds box, float maxDistance, out RaycastHit hit )
		{
			hit = default( RaycastHit );
			Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max;
			// Because tmin starts at 0, a ray starting inside a box hits it at distance 0 with a
			// zero normal; Unity's raycasts miss a collider the ray starts inside.
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			for ( int k = 0; k < 3; k++ )
			{
				float ok = Axis( o, k ), dk = Axis( d, k ), lk = Axis( lo, k ), hk = Axis( hi, k );
				if ( Mathf.Abs( dk ) < 1e-8f )
				{
					if ( ok < lk || ok > hk )
					{
						return false;
					}
					continue;
				}
				float t1 = ( lk - ok ) / dk, t2 = ( hk - ok ) / dk;
				if ( t1 > t2 )
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if ( t1 > tmin )
				{
					tmin = t1;
					axis = k;
				}
				tmax = Mathf.Min( tmax, t2 );
				if ( tmin > tmax )
				{
					return false;
				}
			}
			float sn = axis >= 0 && Axis( d, axis ) > 0f ? -1f : 1f;
			Vector3 n = axis == 0 ? new Vector3( sn, 0f, 0f ) : axis == 1 ? new Vector3( 0f, sn, 0f ) : axis == 2 ? new Vector3( 0f, 0f, sn ) : Vector3.zero;
			hit.point = o + d * tmin;
			hit.distance = tmin;
			hit.normal = n;
			return true;
		}

		public static RaycastHit[] RaycastAll( Ray ray, float maxDistance = float.PositiveInfinity )
		{
			var res = new List<RaycastHit>();
			foreach ( Collider c in LiveColliders() )
			{
				if ( Hit( ray, c.bounds, maxDistance, out RaycastHit h ) )
				{
					h.collider = c;
					res.Add( h );
				}
			}
			return res.ToArray();
		}

		// The nearest hit.
		public static bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity )
		{
			hitInfo = default( RaycastHit );
			bool any = false;
			foreach ( RaycastHit h in RaycastAll( ray, maxDistance ) )
			{
				if ( !any || h.distance < hitInfo.distance )
				{
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}
	}
}
