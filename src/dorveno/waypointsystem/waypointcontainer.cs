using UnityEngine;
using System.Collections.Generic;

namespace dorveno.waypointsystem
{
	public class waypointcontainer : MonoBehaviour {
		public List<waypoint> iwaypoints = new List<waypoint>();
		
		
		waypoint[] pathes;
		
		int pathlevel = 1;
		
		/// <summary>
		/// Returns at once when from equals to. sethere defaults to one slot per outgoing link of
		/// from.
		/// </summary>
		public void FillPathes(waypoint from, waypoint to, waypoint[] sethere = null)//конструирование путей (кол-во перебираемых переходов и сами переходы)
		{
			if (from == to)//локальные пути в вершине из себя в себя=следующая итерация, а её не должно быть							
				return;
				
			if (sethere == null)
				sethere = new waypoint[from.allow_wps.Count];//количество путей из вершины....
			
			int idx = 0;
			foreach (waypoint currwp in from.allow_wps)
			{
				idx++;
			}												
      	}
		
		// Use this for initialization
		void Start () {
		
		}
			
		public void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			foreach (var currwp in iwaypoints)
			{
				// Draws the stored position field, not transform.position, so the cubes show the
				// recorded points.
				Gizmos.DrawCube(currwp.position, Vector3.one*5);
			}
		}		
	}//public class waypointcontainer : MonoBehaviour
}//namespace dorveno.waypointsystem
