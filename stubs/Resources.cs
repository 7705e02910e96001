// Stand-in for Unity's UnityEngine.Resources (answers what the host registered with Host.RegisterResource).
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load( string path )
		{
			return Host.GetResource( path );
		}

		// The registered object when it is a T, else a T on its GameObject; null when there is none.
		public static Object Load( string path, Type type )
		{
			Object o = Host.GetResource( path );
			if ( o == null || type.IsInstanceOfType( o ) )
			{
				return o;
			}
			GameObject go = o as GameObject ?? ( o is Component c ? c.gameObject : null );
			if ( go == null )
			{
				return null;
			}
			return type == typeof( GameObject ) ? go : go.GetComponent( type );
		}

		public static T Load<T>( string path ) where T : Object
		{
			return Load( path, typeof( T ) ) as T;
		}
	}
}
