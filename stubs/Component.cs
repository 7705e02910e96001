// Stand-in for Unity's UnityEngine.Component and Behaviour (components on a GameObject, enabled flag).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject == null ? null : m_gameObject.m_transform; }
		}

		/// <summary>
		/// With no game object, this stub keeps the name on the component itself; in Unity a
		/// component's name is always its game object's.
		/// </summary>
		public override string name
		{
			get { return m_gameObject == null ? m_name : m_gameObject.name; }
			set
			{
				if ( m_gameObject == null )
				{
					m_name = value;
				}
				else
				{
					m_gameObject.name = value;
				}
			}
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag( string tag )
		{
			return m_gameObject.CompareTag( tag );
		}

		public Component GetComponent( Type type )
		{
			return m_gameObject.GetComponent( type );
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>( false );
		}

		public T GetComponentInChildren<T>( bool includeInactive )
		{
			return m_gameObject.GetComponentInChildren<T>( includeInactive );
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>( false );
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive )
		{
			return m_gameObject.GetComponentsInChildren<T>( includeInactive );
		}

		public T GetComponentInParent<T>()
		{
			return m_gameObject.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		// A MonoBehaviour gets OnEnable / OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if ( m_enabled == value )
				{
					return;
				}
				m_enabled = value;
				if ( this is MonoBehaviour mb )
				{
					Host.EnabledChanged( mb );
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
