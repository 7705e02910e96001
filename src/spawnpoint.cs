/*
 * A trigger volume that passes enter and exit events to OnTriggerIn and OnTriggerOut, but only for
 * colliders with a tankobject tagged VEHICLE; the delegate in use must be set, as it is invoked
 * without a null check.
 */
using UnityEngine;
using dorveno;

public class spawnpoint : MonoBehaviour
{
	public System.Action<Collider> OnTriggerIn;
	public System.Action<Collider> OnTriggerOut;

	void OnTriggerEnter(Collider col)
	{
		tankobject to = col.GetComponent<tankobject>();
		if (to != null && to.objTag == SO_TYPE.VEHICLE)
		{
			OnTriggerIn(col);
		}
	}

	void OnTriggerExit(Collider col)
	{
		tankobject to = col.GetComponent<tankobject>();
		if (to != null && to.objTag == SO_TYPE.VEHICLE)
		{
			OnTriggerOut(col);
		}
	}
}
