// Stand-in for Unity's UnityEngine.Quaternion (left-handed, Euler order Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		public static Quaternion Euler( float x, float y, float z )
		{
			double hx = x * Mathf.Deg2Rad * 0.5, hy = y * Mathf.Deg2Rad * 0.5, hz = z * Mathf.Deg2Rad * 0.5;
			double cx = Math.Cos( hx ), sx = Math.Sin( hx );
			double cy = Math.Cos( hy ), sy = Math.Sin( hy );
			double cz = Math.Cos( hz ), sz = Math.Sin( hz );
			// AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward)
			return new Quaternion(
				(float)( cy * sx * cz + sy * cx * sz ),
				(float)( sy * cx * cz - cy * sx * sz ),
				(float)( cy * cx * sz - sy * sx * cz ),
				(float)( cy * cx * cz + sy * sx * sz ) );
		}

		public static Quaternion Euler( Vector3 euler )
		{
			return Euler( euler.x, euler.y, euler.z );
		}

		// Angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2.0 * ( y * z - w * x );
				double ex, ey, ez;
				if ( Math.Abs( m12 ) < 0.999999 )
				{
					ex = Math.Asin( -m12 );
					ey = Math.Atan2( 2.0 * ( x * z + w * y ), 1.0 - 2.0 * ( x * x + y * y ) );
					ez = Math.Atan2( 2.0 * ( x * y + w * z ), 1.0 - 2.0 * ( x * x + z * z ) );
				}
				else
				{
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2( -2.0 * ( x * z - w * y ), 1.0 - 2.0 * ( y * y + z * z ) );
					ez = 0.0;
				}
				return new Vector3( WrapDegrees( ex ), WrapDegrees( ey ), WrapDegrees( ez ) );
			}
			set
			{
				this = Euler( value );
			}
		}

		static float WrapDegrees( double rad )
		{
			double deg = rad * ( 180.0 / Math.PI ) % 360.0;
			if ( deg < 0 )
			{
				deg += 360.0;
			}
			return deg >= 359.99995 ? 0f : (float)deg;
		}

		public static Quaternion LookRotation( Vector3 forward )
		{
			return LookRotation( forward, Vector3.up );
		}

		// The rotation whose forward (+z) is `forward` and whose up is as close to `upwards` as it can be.
		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 f = forward.normalized;
			if ( f == Vector3.zero )
			{
				Debug.Log( "Look rotation viewing vector is zero" );
				return identity;
			}
			Vector3 r = Vector3.Cross( upwards, f );
			if ( r.sqrMagnitude < 1e-12f )
			{
				r = Vector3.Cross( Math.Abs( f.y ) < 0.9f ? Vector3.up : Vector3.forward, f );
			}
			r.Normalize();
			Vector3 u = Vector3.Cross( f, r );
			return FromBasis( r, u, f );
		}

		static Quaternion FromBasis( Vector3 r, Vector3 u, Vector3 f )
		{
			// Columns of the rotation matrix are r, u, f.
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22, s;
			Quaternion q;
			if ( trace > 0 )
			{
				s = Math.Sqrt( trace + 1.0 ) * 2.0;
				q = new Quaternion( (float)( ( m21 - m12 ) / s ), (float)( ( m02 - m20 ) / s ), (float)( ( m10 - m01 ) / s ), (float)( 0.25 * s ) );
			}
			else if ( m00 > m11 && m00 > m22 )
			{
				s = Math.Sqrt( 1.0 + m00 - m11 - m22 ) * 2.0;
				q = new Quaternion( (float)( 0.25 * s ), (float)( ( m01 + m10 ) / s ), (float)( ( m02 + m20 ) / s ), (float)( ( m21 - m12 ) / s ) );
			}
			else if ( m11 > m22 )
			{
				s = Math.Sqrt( 1.0 + m11 - m00 - m22 ) * 2.0;
				q = new Quaternion( (float)( ( m01 + m10 ) / s ), (float)( 0.25 * s ), (float)( ( m12 + m21 ) / s ), (float)( ( m02 - m20 ) / s ) );
			}
			else
			{
				s = Math.Sqrt( 1.0 + m22 - m00 - m11 ) * 2.0;
				q = new Quaternion( (float)( ( m02 + m20 ) / s ), (float)( ( m12 + m21 ) / s ), (float)( 0.25 * s ), (float)( ( m10 - m01 ) / s ) );
			}
			return Normalized( q );
		}

		static Quaternion Normalized( Quaternion q )
		{
			float mag = (float)Math.Sqrt( Dot( q, q ) );
			return mag < Mathf.Epsilon ? identity : new Quaternion( q.x / mag, q.y / mag, q.z / mag, q.w / mag );
		}

		public static float Dot( Quaternion a, Quaternion b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Inverse( Quaternion q )
		{
			float n = Dot( q, q );
			return n < Mathf.Epsilon ? identity : new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		// Normalised linear interpolation along the shorter way, t clamped to 0..1.
		public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			float sign = Dot( a, b ) < 0f ? -1f : 1f;
			return Normalized( new Quaternion(
				a.x + ( sign * b.x - a.x ) * t,
				a.y + ( sign * b.y - a.y ) * t,
				a.z + ( sign * b.z - a.z ) * t,
				a.w + ( sign * b.w - a.w ) * t ) );
		}

		public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			double cos = Dot( a, b );
			float sign = 1f;
			if ( cos < 0 )
			{
				cos = -cos;
				sign = -1f;
			}
			if ( cos > 0.9995 )
			{
				return Lerp( a, new Quaternion( sign * b.x, sign * b.y, sign * b.z, sign * b.w ), t );
			}
			double angle = Math.Acos( cos ), sin = Math.Sin( angle );
			float wa = (float)( Math.Sin( ( 1 - t ) * angle ) / sin );
			float wb = (float)( Math.Sin( t * angle ) / sin ) * sign;
			return Normalized( new Quaternion( a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb ) );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				( 1f - ( yy + zz ) ) * v.x + ( xy - wz ) * v.y + ( xz + wy ) * v.z,
				( xy + wz ) * v.x + ( 1f - ( xx + zz ) ) * v.y + ( yz - wx ) * v.z,
				( xz - wy ) * v.x + ( yz + wx ) * v.y + ( 1f - ( xx + yy ) ) * v.z );
		}

		public static bool operator ==( Quaternion a, Quaternion b ) { return Dot( a, b ) > 0.999999f; }
		public static bool operator !=( Quaternion a, Quaternion b ) { return !( a == b ); }

		public bool Equals( Quaternion other ) { return x.Equals( other.x ) && y.Equals( other.y ) && z.Equals( other.z ) && w.Equals( other.w ); }
		public override bool Equals( object other ) { return other is Quaternion && Equals( (Quaternion)other ); }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ) ^ ( w.GetHashCode() >> 1 ); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w );
		}
	}
}
