using UnityEngine;
using System.Collections.Generic;

namespace dorveno.waypointsystem
{
	/// <summary>
	/// Graph node; allow_wps lists the waypoints reachable from this one.
	/// </summary>
	public class waypoint : MonoBehaviour {
		
		public Vector3 position;
		public int wpID;
		public bool selected;
		
		public List<waypoint> allow_wps = new List<waypoint>();//allow waypoints
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
			
		public void OnDrawGizmos()
		{
			if (selected)
				Gizmos.color = Color.yellow;
			else
				Gizmos.color = Color.red;
			
			// Editor-only marker: yellow when selected, red otherwise, with a line to each linked
			// waypoint.
			Gizmos.DrawCube(transform.position, Vector3.one*5);
			
			foreach (var currwp in allow_wps)
			{
				Gizmos.DrawLine(transform.position, currwp.transform.position);
			}
			
		}
		
	}//public class waypoint : MonoBehaviour		
}//namespace dorveno.waypointsystem
