// Stand-in for Unity's UnityEngine.Input (mouse position and touches, set by the host).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_touches = new Touch[0];

		// Settable by the host.
		public static Vector3 mousePosition { get; set; }

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch GetTouch( int index )
		{
			return s_touches[index];
		}

		// The host's touches for the next frames (none: no finger down).
		public static void SetTouches( params Touch[] touches )
		{
			s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// A click at a screen point: OnMouseDown goes to the scripts of the nearest collider under it
		// (Camera.main's ScreenPointToRay). Returns the object hit, or null.
		public static GameObject SimulateMouseDown( Vector3 screenPosition )
		{
			mousePosition = screenPosition;
			Camera cam = Camera.main;
			if ( cam == null || !Physics.Raycast( cam.ScreenPointToRay( screenPosition ), out RaycastHit hit ) )
			{
				return null;
			}
			Host.SendToObject( hit.collider.gameObject, "OnMouseDown", null );
			return hit.collider.gameObject;
		}

		internal static void Reset()
		{
			s_touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
