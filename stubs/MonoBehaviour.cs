// Stand-in for Unity's UnityEngine.MonoBehaviour (script messages, coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_hostAwoken;
		internal bool m_hostEnabled;   // OnEnable ran and OnDisable has not yet
		internal bool m_hostStarted;

		public static void print( object message )
		{
			Debug.Log( message );
		}

		// ---- coroutines ----

		// Runs to the first yield now; a coroutine cannot start on an inactive object.
		public Coroutine StartCoroutine( IEnumerator routine )
		{
			// A null routine gives null here, whereas Unity throws a NullReferenceException.
			if ( routine == null )
			{
				return null;
			}
			if ( m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed )
			{
				Debug.LogWarning( "Coroutine couldn't be started because the game object '" + name + "' is inactive!" );
				return null;
			}
			var c = new Coroutine( this, routine );
			Host.s_coroutines.Add( c );
			Host.Step( c );
			return c;
		}

		public Coroutine StartCoroutine( string methodName )
		{
			return StartCoroutine( methodName, null );
		}

		public Coroutine StartCoroutine( string methodName, object value )
		{
			MethodInfo m = Host.FindMethod( GetType(), methodName, value != null );
			if ( m == null )
			{
				Debug.LogError( "Coroutine '" + methodName + "' couldn't be started!" );
				return null;
			}
			var routine = m.Invoke( this, m.GetParameters().Length == 1 ? new[] { value } : null ) as IEnumerator;
			Coroutine c = StartCoroutine( routine );
			if ( c != null )
			{
				c.m_methodName = methodName;
			}
			return c;
		}

		public void StopCoroutine( Coroutine routine )
		{
			if ( routine != null && routine.m_owner == this )
			{
				routine.m_done = true;
			}
		}

		public void StopCoroutine( IEnumerator routine )
		{
			foreach ( Coroutine c in Host.s_coroutines )
			{
				if ( c.m_owner == this && c.m_routine == routine )
				{
					c.m_done = true;
				}
			}
		}

		public void StopCoroutine( string methodName )
		{
			foreach ( Coroutine c in Host.s_coroutines )
			{
				if ( c.m_owner == this && c.m_methodName == methodName )
				{
					c.m_done = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines( this );
		}

		// ---- Invoke (game time; paused while the object is inactive) ----

		public void Invoke( string methodName, float time )
		{
			Host.s_invokes.Add( new Host.Invocation { m_owner = this, m_method = methodName, m_due = Time.s_time + time, m_rate = -1 } );
		}

		public void InvokeRepeating( string methodName, float time, float repeatRate )
		{
			// repeatRate is stored unchecked here; Unity throws a UnityException when it is
			// nonzero and not above 0.00001.
			Host.s_invokes.Add( new Host.Invocation { m_owner = this, m_method = methodName, m_due = Time.s_time + time, m_rate = repeatRate } );
		}

		public void CancelInvoke()
		{
			Host.s_invokes.ForEach( i => i.m_cancelled |= i.m_owner == this );
		}

		public void CancelInvoke( string methodName )
		{
			Host.s_invokes.ForEach( i => i.m_cancelled |= i.m_owner == this && i.m_method == methodName );
		}
	}
}
