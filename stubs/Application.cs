// Stand-in for Unity's UnityEngine.Application (data folder, system language, platform, URLs).
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = Hugarian
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		// Language code prefixes of LANG, in the order of SystemLanguage (Chinese and Hungarian are apart).
		static readonly string[] s_codes = ( "af ar eu be bg ca - cs da nl en et fo fi fr de el he hu is id it ja ko lv lt nb,no,nn pl pt ro ru sr,hr,bs sk sl es sv th tr uk vi" ).Split( ' ' );

		// $WARBOXES_DATA, else ~/.warboxes (or a folder under the temp folder); created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable( "WARBOXES_DATA" );
				if ( string.IsNullOrEmpty( path ) )
				{
					string home = Environment.GetFolderPath( Environment.SpecialFolder.UserProfile );
					path = string.IsNullOrEmpty( home ) ? Path.Combine( Path.GetTempPath(), "warboxes" ) : Path.Combine( home, ".warboxes" );
				}
				Directory.CreateDirectory( path );
				return path;
			}
		}

		// From LANG ("ru_RU.UTF-8" -> Russian); Unknown when unset or not a language.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = ( Environment.GetEnvironmentVariable( "LANG" ) ?? "" ).ToLowerInvariant();
				if ( lang.StartsWith( "zh" ) )
				{
					return lang.Contains( "tw" ) || lang.Contains( "hk" ) || lang.Contains( "hant" ) ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				}
				for ( int i = 0; i < s_codes.Length && lang.Length >= 2; i++ )
				{
					if ( Array.IndexOf( s_codes[i].Split( ',' ), lang.Substring( 0, 2 ) ) >= 0 )
					{
						return (SystemLanguage)i;
					}
				}
				return SystemLanguage.Unknown;
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
					: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static string bundleIdentifier { get; set; } = "com.pelsara.warboxes";

		public static int targetFrameRate { get; set; } = -1;

		// No browser here: the address is printed.
		public static void OpenURL( string url )
		{
			Console.WriteLine( "OpenURL: " + url );
		}
	}
}
