// Stand-in for Unity's UnityEngine.Debug (log lines to the console; drawing does nothing).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		// Where Log and LogWarning / LogError / LogException go; null: the console (stdout / stderr).
		public static TextWriter Out;
		public static TextWriter Err;

		public static void Log( object message )
		{
			( Out ?? Console.Out ).WriteLine( message );
		}

		public static void Log( object message, Object context )
		{
			Log( message );
		}

		public static void LogWarning( object message )
		{
			( Err ?? Console.Error ).WriteLine( "Warning: " + message );
		}

		public static void LogWarning( object message, Object context )
		{
			LogWarning( message );
		}

		public static void LogError( object message )
		{
			( Err ?? Console.Error ).WriteLine( "Error: " + message );
		}

		public static void LogError( object message, Object context )
		{
			LogError( message );
		}

		public static void LogException( Exception exception )
		{
			( Err ?? Console.Error ).WriteLine( "Exception: " + exception );
		}

		public static void DrawLine( Vector3 start, Vector3 end )
		{
		}

		public static void DrawLine( Vector3 start, Vector3 end, Color color, float duration = 0f )
		{
		}
	}
}
