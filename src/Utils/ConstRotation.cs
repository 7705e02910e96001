/*
 * Spins its object each frame by the set x, y and z angles in degrees per second, scaled by frame
 * time and added to the current local Euler angles.
 */
using UnityEngine;

namespace Utils
{
	public class ConstRotation : MonoBehaviour
	{
		public float xangle;
		public float yangle;
		public float zangle;

		Vector3 vEl;
		Vector3 vAngl;
		Renderer renderer;
		void Start()
		{
			renderer = GetComponent<Renderer>();
			vEl = transform.localRotation.eulerAngles;
			vAngl = new Vector3(xangle, yangle, zangle);
		}
		void Update () 
		{
			if(gameObject.activeSelf)
				transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + vAngl*Time.deltaTime);
		}
	}
}
