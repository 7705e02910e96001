/*
 * Exercises LevelObjects.Bullet as the view of a server Item, with the test setting the item's
 * position and rotation as the server would. The constructor loads dungeon02 so walls exist and
 * builds a bullet prefab with a blink view and an explosion effect. Appear makes a view from it,
 * attaches the item and runs one frame.
 */
using System.Linq;
using LevelObjects;
using MMO.Client.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// LevelObjects.Bullet as the view of a server item; the test plays the server with one Item
public class ItemViewTests : GameTest
{
	readonly Bullet prefab;

	public ItemViewTests()
	{
		SceneManager.LoadScene("dungeon02");
		Host.BeginAssets();
		GameObject go = new GameObject("bullet_view");
		go.AddComponent<ObjectInPool>();
		go.AddComponent<BoxCollider>();
		prefab = go.AddComponent<Bullet>();
		prefab.m_mineBipBipView = new GameObject("bip").transform;
		prefab.m_mineBipBipView.SetParent(go.transform, false);
		prefab.m_explosionEffect = new GameObject("boom").transform;
		Host.EndAssets();
	}

	// the server's item appears: its view is made and the item attached at once
	Bullet Appear(Item item, Vector3 pos)
	{
		Bullet b = Object.Instantiate(prefab, pos, Quaternion.identity) as Bullet;
		b.AttachItem(item);
		Host.Frame();
		return b;
	}

	[Fact]
	public void BulletTurnsFliesFollowsItsItemBurstsOnAWallAndShowsItWhenDetached()
	{
		// A rotation of pi / 2 radians shows as a yaw of 90 degrees, so the shell flies along +x
		// with z unchanged.
		Item item = new Item { Rotation = Mathf.PI / 2 };
		Bullet b = Appear(item, new Vector3(20, 1, 25));
		Assert.Equal(90f, b.transform.eulerAngles.y, 1);
		Host.Frames(5);
		Assert.True(b.transform.position.x > 21);
		Assert.Equal(25f, b.transform.position.z, 3);

		item.Position = new Vector3(20, 1, 30);
		// A position set on the item reaches the view at once, without a frame.
		Assert.Equal(new Vector3(20, 1, 30), b.transform.position);
		item.Rotation = 0;	// it looks to +z
		Assert.Equal(0f, b.transform.eulerAngles.y, 1);

		// 40 frames toward +z hit the wall; the shell must then stay where it burst.
		Host.Frames(40);	// into the border wall, whose box begins at z 50
		Vector3 burst = b.transform.position;
		Assert.InRange(burst.z, 49f, 50.5f);
		Host.Frames(5);
		Assert.Equal(burst, b.transform.position);
		// The explosion effect is not made while the item is still attached.
		Assert.DoesNotContain(Host.SceneObjects, g => g.name == "boom(Clone)");

		b.DetachItem();
		GameObject boom = Host.SceneObjects.Single(g => g.name == "boom(Clone)");
		// Detaching makes the effect at the burst point's x and z, at height 0.1.
		Assert.Equal(new Vector3(burst.x, 0.1f, burst.z), boom.transform.position);
		// 51 frames, 1.02 s, later the view must be gone.
		Host.Frames(51);
		Assert.True(b == null);
	}

	[Fact]
	public void MineStaysAtItsStartAndBlinks()
	{
		// The first record with bullet_type_id 2 makes the prefab a mine.
		prefab.m_iBulletId = StaticDb.Instance.bullet.Values.First(r => r.bullet_type_id == 2).id.Value;
		Item item = new Item();
		Bullet mine = Appear(item, new Vector3(20, 0, 20));
		string blinks = "";
		// After 10 frames, sampling every 20 frames must alternate hidden and shown: the blink
		// view flips every 0.4 s.
		Host.Frames(10);
		for (int i = 0; i < 4; i++)
		{
			Host.Frames(20);
			blinks += mine.m_mineBipBipView.gameObject.activeSelf ? "1" : "0";
		}
		Assert.Equal("0101", blinks);
		item.Position = new Vector3(5, 0, 5);
		Host.Frame();
		// A mine ignores later item positions.
		Assert.Equal(new Vector3(20, 0, 20), mine.transform.position);
	}
}
