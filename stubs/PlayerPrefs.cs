// Stand-in for Unity's UnityEngine.PlayerPrefs (a file under Application.persistentDataPath, kept across restarts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_path;
		static bool s_dirty;
		static bool s_exitHooked;

		// (Re)reads the file when the data folder changed (e.g. another WARBOXES_DATA).
		static void Ensure()
		{
			// Each call rebuilds the path and rereads the file when it changed; Unity's
			// PlayerPrefs are not tied to persistentDataPath and live in a per-product platform
			// store (registry, plist or a prefs file).
			string path = Path.Combine( Application.persistentDataPath, FileName );
			if ( path == s_path )
			{
				return;
			}
			if ( s_dirty )
			{
				Save();
			}
			s_path = path;
			s_values.Clear();
			s_dirty = false;
			if ( !s_exitHooked )
			{
				s_exitHooked = true;
				// Unsaved changes are written when the process exits, much as Unity writes them
				// when the application quits.
				AppDomain.CurrentDomain.ProcessExit += ( s, e ) => { if ( s_dirty ) Save(); };
			}
			if ( !File.Exists( path ) )
			{
				return;
			}
			foreach ( string line in File.ReadAllLines( path, Encoding.UTF8 ) )
			{
				string[] f = line.Split( '\t' );
				if ( f.Length != 3 )
				{
					continue;
				}
				string key = Unescape( f[1] ), val = Unescape( f[2] );
				if ( f[0] == "i" && int.TryParse( val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i ) )
				{
					s_values[key] = i;
				}
				else if ( f[0] == "f" && float.TryParse( val, NumberStyles.Float, CultureInfo.InvariantCulture, out float fl ) )
				{
					s_values[key] = fl;
				}
				else if ( f[0] == "s" )
				{
					s_values[key] = val;
				}
			}
		}

		static string Escape( string s )
		{
			return s.Replace( "\\", "\\\\" ).Replace( "\t", "\\t" ).Replace( "\n", "\\n" ).Replace( "\r", "\\r" );
		}

		static string Unescape( string s )
		{
			var sb = new StringBuilder();
			for ( int i = 0; i < s.Length; i++ )
			{
				char c = s[i];
				if ( c == '\\' && i + 1 < s.Length )
				{
					char n = s[++i];
					sb.Append( n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n );
				}
				else
				{
					sb.Append( c );
				}
			}
			return sb.ToString();
		}

		static T Get<T>( string key, T def )
		{
			Ensure();
			return s_values.TryGetValue( key, out object v ) && v is T t ? t : def;
		}

		static void Set( string key, object value )
		{
			Ensure();
			s_values[key] = value;
			s_dirty = true;
		}

		public static int GetInt( string key, int defaultValue = 0 ) { return Get( key, defaultValue ); }
		public static float GetFloat( string key, float defaultValue = 0f ) { return Get( key, defaultValue ); }
		public static string GetString( string key, string defaultValue = "" ) { return Get( key, defaultValue ); }
		public static void SetInt( string key, int value ) { Set( key, value ); }
		public static void SetFloat( string key, float value ) { Set( key, value ); }
		public static void SetString( string key, string value ) { Set( key, value ?? "" ); }

		public static bool HasKey( string key )
		{
			Ensure();
			return s_values.ContainsKey( key );
		}

		public static void DeleteKey( string key )
		{
			Ensure();
			s_dirty |= s_values.Remove( key );
		}

		public static void DeleteAll()
		{
			Ensure();
			s_values.Clear();
			s_dirty = true;
		}

		// Writes the file (also done at process exit when something changed).
		public static void Save()
		{
			if ( s_path == null )
			{
				Ensure();
			}
			var sb = new StringBuilder();
			foreach ( var kv in s_values )
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float f ? f.ToString( "R", CultureInfo.InvariantCulture ) : Convert.ToString( kv.Value, CultureInfo.InvariantCulture );
				sb.Append( type ).Append( '\t' ).Append( Escape( kv.Key ) ).Append( '\t' ).Append( Escape( val ) ).Append( '\n' );
			}
			Directory.CreateDirectory( Path.GetDirectoryName( s_path ) );
			string tmp = s_path + ".tmp";
			File.WriteAllText( tmp, sb.ToString(), new UTF8Encoding( false ) );
			File.Move( tmp, s_path, true );
			s_dirty = false;
		}
	}
}
