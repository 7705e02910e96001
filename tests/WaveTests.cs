/*
 * Runs dungeon 2's battle and checks its waves against the static wave records: spawn count and
 * HP, per-kill and per-wave rewards, saved progress, the next wave's arrival, and when an enemy
 * fires. Enemies are killed by zeroing their HP, and rewards and progress are read from the save.
 */
using System.Linq;
using UnityEngine;
using dorveno;
using Xunit;

// enemies and waves (dungeon 2: wave 1 is 2 enemies, wave 2 is 3)
public class WaveTests : GameTest
{
	/// <summary>
	/// Single throws unless exactly one record matches both the dungeon and the wave number.
	/// </summary>
	static StaticData.waves Wave(int number)
	{
		return StaticDb.Instance.waves.Values.Single(w => w.dungeonid.Value == 2 && w.number.Value == number);
	}

	static void Kill(enemy e)
	{
		e.RoleParams.SetVal(EParamType.HP, 0);	// as ApplyDamage lowers it
	}

	[Fact]
	public void AWaveSpawnsItsCountAtTheSpawnPoints()
	{
		BattleTests.Enter();

		StaticData.waves wave = Wave(1);
		Assert.Equal(wave.count.Value, game.Instance.currenemys.Count);
		Vector3[] points = Object.FindObjectsOfType<BotSpawnPoint>().Select(b => b.transform.position).ToArray();
		foreach (enemy e in game.Instance.currenemys)
		{
			Assert.Equal(SO_TYPE.AI, e.objTag);
			Assert.Equal(wave.hardness.Value, e.RoleParams.GetVal(EParamType.HP));
			// Each enemy must sit within 1 unit of exactly one spawn point.
			Assert.Single(points, p => (p - e.transform.position).magnitude < 1);
		}
		Assert.Contains("enemy1 pos=", Run("screen"));
	}

	[Fact]
	public void KillsAndClearedWavesPayAndSaveAndTheNextWaveComes()
	{
		BattleTests.Enter();
		StaticData.waves first = Wave(1), second = Wave(2);
		enemy one = game.Instance.currenemys[0];

		Kill(one);
		Run("frames 1");
		Assert.Equal(first.oneenemy_reward_insilvercoin.Value, Save.silvercoin);
		Assert.DoesNotContain(one, game.Instance.currenemys);
		// Unity's equality reports the destroyed enemy as null.
		Assert.True(one == null);

		Kill(game.Instance.currenemys[0]);
		Run("frames 1");
		// Two kills plus the wave's clear bonus, after which the save moves to progress 1.
		Assert.Equal(2 * first.oneenemy_reward_insilvercoin.Value + first.reward_insilvercoin.Value, Save.silvercoin);
		ForgetSave();
		Assert.Equal(1, Save.getDungeonProgress(2));
		Assert.Empty(game.Instance.currenemys);

		// 110 frames are enough for wave 2 to spawn.
		Run("frames 110");
		Assert.Equal(second.count.Value, game.Instance.currenemys.Count);
		Assert.Equal(second.hardness.Value, game.Instance.currenemys[0].RoleParams.GetVal(EParamType.HP));

		// the last wave: paid, saved, and no more come
		foreach (enemy e in game.Instance.currenemys.ToArray())
		{
			Kill(e);
		}
		Run("frames 150");
		Assert.Equal(2, Save.getDungeonProgress(2));
		// Wave 2 pays in cubes: its bonus plus one per-enemy reward for each of its 3 enemies.
		Assert.Equal(second.reward_ingoldcube.Value + 3 * second.oneenemy_reward_ingoldcube.Value, Save.goldcube);
		Assert.Empty(game.Instance.currenemys);

		// a replay of wave 1 keeps the saved 2
		UnityEngine.SceneManagement.SceneManager.LoadScene("dungeon02");
		Run("frames 3");
		foreach (enemy e in game.Instance.currenemys.ToArray())
		{
			Kill(e);
		}
		Run("frames 1");
		ForgetSave();
		Assert.Equal(2, Save.getDungeonProgress(2));
	}

	[Fact]
	public void AnEnemyFiresAtAVisiblePlayerInRangeOnly()
	{
		player p = BattleTests.Enter();
		enemy e = game.Instance.currenemys[0];
		e.transform.position = new Vector3(15, 0, 15);

		// The player is 15 units straight along +z from the enemy; while hidden it draws no fire,
		// and the weapon never goes into cooldown.
		p.transform.position = new Vector3(15, 0, 30);
		p.invisible = true;
		Run("frames 20");
		Assert.Empty(BattleTests.Shells(e));
		Assert.False(e.CurrWeapon.IsInCooldown());

		p.invisible = false;
		// About 42 units away on the diagonal, which is out of range.
		p.transform.position = new Vector3(45, 0, 45);
		Run("frames 5");
		Assert.Empty(BattleTests.Shells(e));

		p.transform.position = new Vector3(15, 0, 30);
		Run("frames 2");
		// Back at 15 units and visible, the player draws exactly one shell within two frames.
		Assert.Single(BattleTests.Shells(e));
		Assert.Equal(1, BattleTests.Shells(e)[0].dir.z, 2);	// toward the player
	}
}
