// Stand-in for Unity's UnityEngine.Transform and RectTransform (hierarchy, local and world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		internal virtual void CopyLocal( Transform s )
		{
			m_localPosition = s.m_localPosition;
			m_localRotation = s.m_localRotation;
			m_localScale = s.m_localScale;
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent( value, true ); }
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild( int index )
		{
			return m_children[index];
		}

		public void SetParent( Transform p )
		{
			SetParent( p, true );
		}

		// worldPositionStays: keep the world pose (else keep the local values under the new parent).
		public void SetParent( Transform p, bool worldPositionStays )
		{
			if ( ReferenceEquals( p, null ) || p.m_destroyed )
			{
				p = null;
			}
			if ( p == m_parent )
			{
				return;
			}
			for ( Transform t = p; t != null; t = t.m_parent )
			{
				if ( t == this )
				{
					Debug.LogError( "SetParent: " + name + " cannot become a child of its own child" );
					return;
				}
			}
			bool was = m_gameObject.IsLive;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ( m_parent != null )
			{
				m_parent.m_children.Remove( this );
			}
			m_parent = p;
			if ( p != null )
			{
				p.m_children.Add( this );
			}
			if ( worldPositionStays )
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3( Div( ws.x, ps.x ), Div( ws.y, ps.y ), Div( ws.z, ps.z ) );
			}
			Host.LiveChanged( m_gameObject, was );
		}

		public Transform Find( string name )
		{
			Transform t = this;
			foreach ( string part in name.Split( '/' ) )
			{
				Transform next = null;
				foreach ( Transform c in t.m_children )
				{
					if ( c.name == part )
					{
						next = c;
						break;
					}
				}
				if ( next == null )
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild( string name )
		{
			return Find( name );
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a copy of the children, so reparenting during a foreach does not change
			// what is visited. Unity walks the live child list by index.
			return m_children.ToArray().GetEnumerator();
		}

		// ---- pose ----

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint( m_localPosition ); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse( m_parent.rotation ) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				if ( m_parent == null )
				{
					return m_localScale;
				}
				Vector3 p = m_parent.lossyScale;
				return new Vector3( p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z );
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler( value ); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler( value ); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation( value ); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		static float Div( float a, float b )
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformPoint( Vector3 p )
		{
			Vector3 s = new Vector3( p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z );
			Vector3 v = m_localPosition + m_localRotation * s;
			return m_parent == null ? v : m_parent.TransformPoint( v );
		}

		public Vector3 InverseTransformPoint( Vector3 p )
		{
			Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint( p );
			v = Quaternion.Inverse( m_localRotation ) * ( v - m_localPosition );
			return new Vector3( Div( v.x, m_localScale.x ), Div( v.y, m_localScale.y ), Div( v.z, m_localScale.z ) );
		}

		public void Translate( Vector3 translation )
		{
			position += rotation * translation;
		}

		public void LookAt( Transform target )
		{
			LookAt( target.position );
		}

		public void LookAt( Vector3 worldPosition )
		{
			Vector3 d = worldPosition - position;
			if ( d.sqrMagnitude > 1e-10f )
			{
				rotation = Quaternion.LookRotation( d );
			}
		}
	}

	// A UI transform: a centred box of sizeDelta; anchoredPosition is the local x, y.
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2( 100f, 100f );
		public Vector2 anchorMin = new Vector2( 0.5f, 0.5f );
		public Vector2 anchorMax = new Vector2( 0.5f, 0.5f );
		public Vector2 pivot = new Vector2( 0.5f, 0.5f );

		internal override void CopyLocal( Transform s )
		{
			base.CopyLocal( s );
			if ( s is RectTransform r )
			{
				sizeDelta = r.sizeDelta;
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				pivot = r.pivot;
			}
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2( m_localPosition.x, m_localPosition.y ); }
			set { m_localPosition = new Vector3( value.x, value.y, m_localPosition.z ); }
		}

		public Rect rect
		{
			// Width and height come from sizeDelta alone, whatever the anchors are. In Unity a
			// stretched RectTransform also adds the parent's size times the anchor span.
			get { return new Rect( -sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y ); }
		}
	}
}
