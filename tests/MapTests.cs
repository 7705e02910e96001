/*
 * Tests the battle scene's Map: how tiles choose their look from their neighbours, cell lookup and
 * blocking, and adding, rotating and removing environment objects. Cells are 10 units square and
 * addressed by index or by world position; assets are made between BeginAssets and EndAssets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the battle scene's map (walls round a 6 x 6 ground), edited as the map editor edits it
public class MapTests : GameTest
{
	readonly Map map;

	public MapTests()
	{
		SceneManager.LoadScene("dungeon02");
		map = Scene<Map>();
	}

	// the active look of cell (x, y): "look" + variant * 16 + joined sides (1 +z, 2 +x, 4 -z, 8 -x)
	string Look(int x, int y)
	{
		// Cells are stored row by row: cell (x, y) is at y * width + x, and the first active child
		// is its look.
		foreach (Transform look in map.m_arCells[y * map.width + x])
		{
			if (look.gameObject.activeSelf)
			{
				return look.name;
			}
		}
		return null;
	}

	static Transform Asset(string name)
	{
		Host.BeginAssets();
		Transform t = new GameObject(name).transform;
		Host.EndAssets();
		return t;
	}

	[Fact]
	public void TilesJoinTheirNeighboursWhenPlacedReplacedAndRotated()
	{
		Transform wall = map.asset.GetByName("wall"), ground = map.asset.GetByName("ground");
		// Corner (0, 0) joins +z and +x: 1 + 2 = 3; an edge wall at (2, 0) joins +x and -x: 2 + 8
		// = 10.
		Assert.Equal(new[] { "look3", "look10", "look5", "look12" }, new[] { Look(0, 0), Look(2, 0), Look(0, 2), Look(5, 5) });

		// World point 25, 5 is cell (2, 0), since cell i's centre is at 10 * i + 5.
		map.ReplaceCell(new Vector3(25, 0, 5), ground);
		map.ReplaceCell(2, 1, wall);
		// The gap leaves (1, 0) joined only to -x, (3, 0) only to +x and the lone wall at (2, 1)
		// to nothing.
		Assert.Equal(new[] { "look8", "look2", "look0" }, new[] { Look(1, 0), Look(3, 0), Look(2, 1) });
		map.ReplaceCell(2, 0, wall);
		// The refilled wall joins +z, +x and -x: 1 + 2 + 8 = 11, and (2, 1) now joins it at -z,
		// giving 4.
		Assert.Equal(new[] { "look11", "look4", "look10" }, new[] { Look(2, 0), Look(2, 1), Look(1, 0) });

		// a rotated cell keeps its turn when replaced by plain ground; a brush tile is laid straight
		map.RotateCell(new Vector3(25, 0, 15));
		Assert.Equal("look4", Look(2, 1));
		map.ReplaceCell(2, 1, ground);
		// Cell (2, 1) is index 1 * 6 + 2 = 8.
		Assert.Equal(90f, map.m_arCells[8].eulerAngles.y, 1);
		Assert.Equal("look10", Look(2, 0));
		map.ReplaceCell(2, 1, wall);
		Assert.Equal(0f, map.m_arCells[8].eulerAngles.y, 1);

		// a gate (variant 1) that walls join, though walls do not name it: gates join only gates
		Transform gate = Asset("gate");
		World.TileBrushEx ex = gate.gameObject.AddComponent<World.TileBrushEx>();
		ex.m_iVariantId = 1;
		ex.Neighbors = new[] { "wall" };
		ex.m_arLooks = new Transform[32];
		for (int i = 0; i < 32; i++)
		{
			ex.m_arLooks[i] = new GameObject("look" + i).transform;
			ex.m_arLooks[i].SetParent(gate, false);
		}
		map.ReplaceCell(2, 0, gate);
		map.ReplaceCell(3, 0, gate);
		// The gates join only each other: 16 + 2 = 18 and 16 + 8 = 24. The walls beside them still
		// count them as joined sides, giving 10 and 4.
		Assert.Equal(new[] { "look18", "look24", "look10", "look10", "look4" }, new[] { Look(2, 0), Look(3, 0), Look(1, 0), Look(4, 0), Look(2, 1) });

		Assert.True(map.isBlocked(0, 0));
		Assert.False(map.isBlocked(2, 2));
		Assert.True(map.isBlocked(2, 0));
		// Column 6 lies past the last column, 5, and counts as blocked.
		Assert.True(map.isBlocked(6, 2));
		Assert.Equal(new Vector3(25, 0, 35), map.GetCellPos(2, 3));
		Assert.Null(map.asset.GetByName("none"));
	}

	[Fact]
	public void EnvObjectsAreAddedReplacedRotatedFoundAndRemoved()
	{
		Transform rock = Asset("rock");
		Vector3 p = new Vector3(52, 0, 8);
		Transform a = map.AddEnvObj(p, rock, Quaternion.identity);
		Transform b = map.AddEnvObj(p + Vector3.right * 0.5f, rock, Quaternion.Euler(0, 90, 0));
		Transform c = map.AddEnvObj(p, rock, Quaternion.identity, false);
		Transform d = map.AddEnvObj(p + Vector3.right * 4, rock, Quaternion.identity);
		// a is null afterwards, while b and c, at the same spot, remain.
		Assert.True(a == null);
		Assert.Equal(map.transform, b.parent);
		Assert.Equal(new[] { b, c }, map.GetEnvObjects(p, 1));
		// d, 4 units away, is found only with the radius of 5.
		Assert.Equal(3, map.GetEnvObjects(p, 5).Count);

		map.RotateEnvObj(p, rock);
		// Each object near p turns by 90 degrees; d is left alone.
		Assert.Equal(new[] { 180f, 90f, 0f }, new[] { b.eulerAngles.y, c.eulerAngles.y, d.eulerAngles.y });
		// Radius 2 removes b and c, while d stays in the list.
		map.RemoveEnvObj(p, rock, 2);
		Assert.True(b == null && c == null);
		Assert.Contains(d, map.m_arEnv);

		map.EnableEnv(false);
		Assert.False(d.gameObject.activeSelf);
		// FillEnv(1) shows every environment object and FillEnv(0) hides them all.
		map.FillEnv(1);
		Assert.True(map.m_arEnv.TrueForAll(t => t.gameObject.activeSelf));
		map.FillEnv(0);
		Assert.True(map.m_arEnv.TrueForAll(t => !t.gameObject.activeSelf));
	}
}
