// Stand-in for Unity's audio, animation, rendering and texture types (nothing is heard or drawn; state is kept).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only state is kept and nothing is heard or drawn. Shader.Find always returns a new shader
	/// with the asked name, where Unity returns null for a name it does not know.
	/// Renderer.isVisible means only enabled and active, not seen by a camera as in Unity.
	/// </summary>
	public class AudioClip : Object
	{
	}

	// Plays "silently": isPlaying from Play until Stop, while the source is enabled, active and has a clip.
	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_PlayOnAwake = true;
		[System.NonSerialized] bool m_Playing;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool isPlaying
		{
			// A clip never ends here, so this stays true until Stop; in Unity a non-looping source
			// stops playing when its clip finishes.
			get { return m_Playing && m_Clip != null && enabled && gameObject.activeInHierarchy; }
		}

		public void Play()
		{
			m_Playing = m_Clip != null && enabled && gameObject.activeInHierarchy;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class ParticleSystem : Component
	{
	}

	// Parameters are recorded and can be read back; a trigger reads as true from SetTrigger until ResetTrigger.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();

		public void SetTrigger( string name ) { m_params[name] = true; }
		public void ResetTrigger( string name ) { m_params[name] = false; }
		public void SetBool( string name, bool value ) { m_params[name] = value; }
		public void SetInteger( string name, int value ) { m_params[name] = value; }
		public void SetFloat( string name, float value ) { m_params[name] = value; }
		public bool GetBool( string name ) { return Get<bool>( name ); }
		public int GetInteger( string name ) { return Get<int>( name ); }
		public float GetFloat( string name ) { return Get<float>( name ); }

		T Get<T>( string name )
		{
			object v;
			// An unknown name gives the type's default silently here, where Unity logs a warning
			// for a parameter that does not exist.
			return m_params.TryGetValue( name, out v ) && v is T ? (T)v : default( T );
		}
	}

	public class Shader : Object
	{
		public static Shader Find( string name )
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	// Colours and texture offsets kept per property name.
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Material( Shader shader )
		{
			this.shader = shader;
		}

		public Material( Material source )
		{
			shader = source.shader;
			name = source.name;
			m_colors = new Dictionary<string, Color>( source.m_colors );
			m_offsets = new Dictionary<string, Vector2>( source.m_offsets );
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor( "_Color" ); }
			set { SetColor( "_Color", value ); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset( "_MainTex" ); }
			set { SetTextureOffset( "_MainTex", value ); }
		}

		public void SetColor( string propertyName, Color value ) { m_colors[propertyName] = value; }
		public void SetTextureOffset( string propertyName, Vector2 offset ) { m_offsets[propertyName] = offset; }

		public Color GetColor( string propertyName )
		{
			Color c;
			return m_colors.TryGetValue( propertyName, out c ) ? c : Color.white;
		}

		public Vector2 GetTextureOffset( string propertyName )
		{
			Vector2 v;
			return m_offsets.TryGetValue( propertyName, out v ) ? v : Vector2.zero;
		}
	}

	// material / materials give this renderer its own copies of the shared materials on first use, as Unity does.
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Enabled = true;
		[System.NonSerialized] bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isVisible
		{
			get { return m_Enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}

		public Material material
		{
			get
			{
				if ( m_Materials.Length == 0 || m_Materials[0] == null )
				{
					Material[] mats = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
					mats[0] = new Material( Shader.Find( "Standard" ) );
					m_Materials = mats;
				}
				return materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				if ( !m_Instanced )
				{
					Material[] mats = new Material[m_Materials.Length];
					for ( int i = 0; i < mats.Length; i++ )
					{
						if ( m_Materials[i] != null )
						{
							mats[i] = new Material( m_Materials[i] );
							mats[i].name = m_Materials[i].name + " (Instance)";
						}
					}
					m_Materials = mats;
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public static class QualitySettings
	{
		// Unity's default levels: Fastest, Fast, Simple, Good, Beautiful, Fantastic.
		const int LevelCount = 6;
		static int s_level = LevelCount - 1;

		public static void SetQualityLevel( int index, bool applyExpensiveChanges = true )
		{
			s_level = Mathf.Clamp( index, 0, LevelCount - 1 );
		}

		public static int GetQualityLevel()
		{
			return s_level;
		}
	}

	// Draws nothing.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube( Vector3 center, Vector3 size ) { }
		public static void DrawLine( Vector3 from, Vector3 to ) { }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// A blank image: there is no screen to read, so nothing but its size is kept.
	public class Texture2D : Texture
	{
		public Texture2D( int width, int height ) : this( width, height, TextureFormat.RGBA32, true )
		{
		}

		public Texture2D( int width, int height, TextureFormat format, bool mipmap )
		{
			this.width = width;
			this.height = height;
		}

		// Copies the screen rectangle to (destX, destY) of this texture, which stays blank.
		public void ReadPixels( Rect source, int destX, int destY, bool recalculateMipMaps = true )
		{
			if ( destX < 0 || destY < 0 || destX + (int)source.width > width || destY + (int)source.height > height )
			{
				Debug.LogError( "Trying to read pixels out of bounds" );
			}
		}

		public void Apply( bool updateMipmaps = true, bool makeNoLongerReadable = false )
		{
		}
	}

	public class Sprite : Object
	{
	}
}
