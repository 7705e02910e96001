/*
 * Forwards a mouse press on this object's collider to the onClick event.
 */
using UnityEngine;

namespace UI{
	public class Thimble : MonoBehaviour {
		public UnityEngine.Events.UnityEvent onClick;
		public void OnMouseDown()
		{
			onClick.Invoke();
		}
	}
}
