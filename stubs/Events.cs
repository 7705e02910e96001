// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>( T0 arg0 );

	// Runtime listeners, called in the order they were added; a listener added or removed
	// while the event is being invoked takes effect from the next Invoke.
	public abstract class UnityEventBase
	{
		protected readonly List<System.Delegate> m_listeners = new List<System.Delegate>();

		protected void Add( System.Delegate call )
		{
			if ( call != null )
			{
				m_listeners.Add( call );
			}
		}

		protected void Remove( System.Delegate call )
		{
			m_listeners.RemoveAll( d => d.Equals( call ) );
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}
	}

	[System.Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener( UnityAction call ) { Add( call ); }
		public void RemoveListener( UnityAction call ) { Remove( call ); }

		public void Invoke()
		{
			foreach ( UnityAction call in m_listeners.ToArray() )
			{
				call();
			}
		}
	}

	[System.Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener( UnityAction<T0> call ) { Add( call ); }
		public void RemoveListener( UnityAction<T0> call ) { Remove( call ); }

		public void Invoke( T0 arg0 )
		{
			foreach ( UnityAction<T0> call in m_listeners.ToArray() )
			{
				call( arg0 );
			}
		}
	}
}
