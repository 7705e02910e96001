// Stand-in for Unity's UnityEngine.Camera and Screen (a plain top-down view of the ground plane y = 0).
using System;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public static class Screen
	{
		// the host's canvas: 1280 x 720
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public DepthTextureMode depthTextureMode;

		// The first enabled camera on an active scene object tagged "MainCamera", else named "Main Camera".
		public static Camera main
		{
			get
			{
				Camera named = null;
				foreach ( GameObject go in Host.LiveSceneObjects() )
				{
					if ( !go.activeInHierarchy )
					{
						continue;
					}
					Camera cam = go.GetComponent<Camera>();
					if ( cam == null || !cam.enabled )
					{
						continue;
					}
					if ( go.CompareTag( "MainCamera" ) )
					{
						return cam;
					}
					if ( named == null && go.name == "Main Camera" )
					{
						named = cam;
					}
				}
				return named;
			}
		}

		// The screen centre sees the ground point the camera looks at (its own x, z when it looks level);
		// screen right / up follow the camera's right / up laid flat; the scale follows the height and field of view.
		void View( out Vector3 centre, out Vector3 right, out Vector3 up, out float unitsPerPixel )
		{
			Transform t = transform;
			Vector3 p = t.position, f = t.forward;
			centre = new Vector3( p.x, 0f, p.z );
			if ( f.y < -0.01f && p.y > 0f )
			{
				centre = p + f * ( -p.y / f.y );
				centre.y = 0f;
			}
			right = Flat( t.right, Vector3.right );
			up = Flat( t.up, Flat( f, Vector3.forward ) );
			float dist = Mathf.Max( ( p - centre ).magnitude, 1f );
			float span = orthographic ? 2f * orthographicSize : 2f * dist * (float)Math.Tan( fieldOfView * 0.5f * Math.PI / 180.0 );
			unitsPerPixel = span / Mathf.Max( 1f, Screen.height );
		}

		static Vector3 Flat( Vector3 v, Vector3 fallback )
		{
			v.y = 0f;
			return v.sqrMagnitude < 1e-6f ? fallback : v.normalized;
		}

		// A ray straight down, from the camera's height, through the ground point under that screen point.
		public Ray ScreenPointToRay( Vector3 position )
		{
			View( out Vector3 c, out Vector3 r, out Vector3 u, out float k );
			Vector3 g = c + r * ( ( position.x - Screen.width * 0.5f ) * k ) + u * ( ( position.y - Screen.height * 0.5f ) * k );
			return new Ray( new Vector3( g.x, Mathf.Max( transform.position.y, 1f ), g.z ), Vector3.down );
		}
	}
}
