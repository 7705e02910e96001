// Stand-in for Unity's maths types: UnityEngine.Mathf, Random, Color, Rect, Ray and Plane.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Managed copies of Unity's maths helpers and value types. Random draws from System.Random, so
	/// a seed given to InitState yields a different sequence here than the same seed gives in
	/// Unity.
	/// </summary>
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int value ) { return Math.Abs( value ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Sign( float f ) { return f >= 0f ? 1f : -1f; }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }

		public static float Clamp( float value, float min, float max )
		{
			return value < min ? min : ( value > max ? max : value );
		}

		public static int Clamp( int value, int min, int max )
		{
			return value < min ? min : ( value > max ? max : value );
		}

		public static float Clamp01( float value )
		{
			return value < 0f ? 0f : ( value > 1f ? 1f : value );
		}

		public static float Lerp( float a, float b, float t )
		{
			return a + ( b - a ) * Clamp01( t );
		}

		public static float MoveTowards( float current, float target, float maxDelta )
		{
			return Math.Abs( target - current ) <= maxDelta ? target : current + Sign( target - current ) * maxDelta;
		}

		public static bool Approximately( float a, float b )
		{
			return Math.Abs( b - a ) < Math.Max( 1E-06f * Math.Max( Math.Abs( a ), Math.Abs( b ) ), Epsilon * 8f );
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		// Restarts the sequence, so a run can be repeated.
		public static void InitState( int seed )
		{
			s_random = new System.Random( seed );
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)( s_random.Next( 0, 16777217 ) / 16777216.0 ); }
		}

		// min..max, both ends included.
		public static float Range( float min, float max )
		{
			return min + ( max - min ) * value;
		}

		// min..max-1; min when max <= min.
		public static int Range( int min, int max )
		{
			return max <= min ? min : s_random.Next( min, max );
		}

		public static float RandomRange( float min, float max )
		{
			return Range( min, max );
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt( s_random.NextDouble() );
				return new Vector2( (float)( Math.Cos( angle ) * radius ), (float)( Math.Sin( angle ) * radius ) );
			}
		}
	}

	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color( float r, float g, float b ) : this( r, g, b, 1f )
		{
		}

		public static Color white { get { return new Color( 1f, 1f, 1f, 1f ); } }
		public static Color red { get { return new Color( 1f, 0f, 0f, 1f ); } }
		public static Color yellow { get { return new Color( 1f, 0.921568632f, 0.0156862754f, 1f ); } }

		public static Color operator *( Color x, Color y ) { return new Color( x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a ); }
		public static Color operator *( Color x, float f ) { return new Color( x.r * f, x.g * f, x.b * f, x.a * f ); }

		public static bool operator ==( Color x, Color y )
		{
			Vector4 d = new Vector4( x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a );
			return d.sqrMagnitude < Vector4.kEpsilon * Vector4.kEpsilon;
		}

		public static bool operator !=( Color x, Color y ) { return !( x == y ); }

		public bool Equals( Color other ) { return r.Equals( other.r ) && g.Equals( other.g ) && b.Equals( other.b ) && a.Equals( other.a ); }
		public override bool Equals( object other ) { return other is Color && Equals( (Color)other ); }
		public override int GetHashCode() { return r.GetHashCode() ^ ( g.GetHashCode() << 2 ) ^ ( b.GetHashCode() >> 2 ) ^ ( a.GetHashCode() >> 1 ); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a );
		}
	}

	public struct Rect : IEquatable<Rect>
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static bool operator ==( Rect a, Rect b ) { return a.Equals( b ); }
		public static bool operator !=( Rect a, Rect b ) { return !a.Equals( b ); }

		public bool Equals( Rect other ) { return x.Equals( other.x ) && y.Equals( other.y ) && width.Equals( other.width ) && height.Equals( other.height ); }
		public override bool Equals( object other ) { return other is Rect && Equals( (Rect)other ); }
		public override int GetHashCode() { return x.GetHashCode() ^ ( width.GetHashCode() << 2 ) ^ ( y.GetHashCode() >> 2 ) ^ ( height.GetHashCode() >> 1 ); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height );
		}
	}

	public struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		public Vector3 GetPoint( float distance )
		{
			return m_origin + m_direction * distance;
		}
	}

	public struct Plane
	{
		Vector3 m_normal;
		float m_distance;

		public Plane( Vector3 inNormal, float d )
		{
			m_normal = inNormal.normalized;
			m_distance = d;
		}

		public Plane( Vector3 inNormal, Vector3 inPoint )
		{
			m_normal = inNormal.normalized;
			m_distance = -Vector3.Dot( m_normal, inPoint );
		}

		public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
		public float distance { get { return m_distance; } set { m_distance = value; } }

		// True when the ray meets the plane ahead of its origin; enter is the distance along the ray.
		public bool Raycast( Ray ray, out float enter )
		{
			float a = Vector3.Dot( ray.direction, m_normal );
			float num = -Vector3.Dot( ray.origin, m_normal ) - m_distance;
			if ( Mathf.Approximately( a, 0f ) )
			{
				enter = 0f;
				return false;
			}
			enter = num / a;
			return enter > 0f;
		}
	}
}
