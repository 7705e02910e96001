/*
 * Hands out increasing ids from a counter shared by all instances; the first id after a reset is
 * 1.
 */
using UnityEngine;

public class UniqueId : MonoBehaviour
{
	public int id = 0;

	private static int s_oldId = 0;

	public void RebuildId()
	{
		s_oldId++;
		id = s_oldId;
	}

	public static void ResetIdOffset()
	{
		s_oldId = 0;
	}
}
