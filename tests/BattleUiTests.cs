/*
 * Checks the battle screen's dialogs, the minimap and environment objects after the base class's
 * Battle(2) starts a battle. Each test uses host commands to click through menus, then reads scene
 * objects, Time and the save. The pause test uses a shell in flight to see whether the game still
 * moves.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using dorveno;
using dorveno.bullets;
using Xunit;

public class BattleUiTests : BattleTest
{
	[Fact]
	public void MenuPausesTheBattleAndResumeGoesOn()
	{
		Battle(2);
		// A shell in flight shows whether the game is still advancing.
		simple_bullet shell = Shell(Player, Player.transform.position, Vector3.forward);
		Run("click Menu");
		Vector3 at = shell.transform.position;
		float fTime = Time.time;
		Run("frames 10");

		Assert.Equal(at, shell.transform.position);
		// Time.time grows by 0.02 s times timeScale each frame, so an unchanged value over ten
		// frames means the menu has set the scale to zero.
		Assert.Equal(fTime, Time.time);
		Assert.NotNull(Active("BattleMenu"));
		Run("click Resume", "frames 2");
		Assert.NotEqual(at, shell.transform.position);
		Assert.Null(Active("BattleMenu"));
	}

	[Fact]
	public void ExitShowsAnAdvertUnlessTheVipMarkIsSet()
	{
		foreach (bool bVip in new[] { false, true })
		{
			// The VIP case writes a nonzero mark; the other case writes 0.
			PlayerPrefs.SetInt("isvip", bVip ? 23871 : 0);
			Battle(2);
			StringWriter log = new StringWriter();
			// The log is captured only around the exit so the advert request can be looked for in
			// it.
			Debug.Out = log;
			Run("click Menu", "click Exit", "frames 2");
			Debug.Out = null;

			Assert.Equal(!bVip, log.ToString().Contains("StartInterstitialAd"));
			Assert.Equal("selectcharacter", SceneManager.GetActiveScene().name);
			// Leaving the battle must put the time scale back to 1 so the menus are not paused.
			Assert.Equal(1f, Time.timeScale);
		}
	}

	// the player's death opens the final dialog with Defeat, the last wave cleared with Victory
	[Fact]
	public void DeathShowsDefeatTheLastWaveVictoryAndExitGoesBack()
	{
		player p = BattleTests.Enter();
		// The attack stick is held through the death to check that no shell follows it.
		Run("touch attack 1180 160", "frames 2");
		p.RoleParams.SetVal(EParamType.HP, 0);	// as ApplyDamage lowers it
		Run("frames 2");
		Assert.Contains("Defeat \"Defeat\"", Run("screen"));
		Assert.Null(Active("Victory"));
		Assert.NotNull(Active("explosion(Clone)"));

		Vector3 at = p.transform.position;
		// After death the held move stick must not move the tank for 100 frames.
		Run("touch move 300 160", "frames 100");
		Assert.Equal(at, p.transform.position);
		Assert.Empty(BattleTests.Shells(p));
		Assert.False(Enemy(0).CurrWeapon.IsInCooldown());	// its last shot was before the death
		Run("release move", "release attack", "click Exit", "frames 1");
		Assert.Equal("selectcharacter", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);

		Battle(2);
		// Each wave is cleared at once; 110 frames, 2.2 s, give the next wave time to come before
		// it is cleared too.
		for (int wave = 0; wave < 2; wave++)
		{
			foreach (enemy e in game.Instance.currenemys.ToArray())
			{
				e.RoleParams.SetVal(EParamType.HP, 0);
			}
			Run("frames 110");
		}
		Assert.Contains("Victory \"Victory!\"", Run("screen"));
		Assert.Null(Active("Defeat"));
	}

	[Fact]
	public void MiniMapTileSitsAtItsCellFollowsAndFlipsForTeam1()
	{
		Battle(2);
		Transform tile = Active("mm_player(Clone)").transform;
		// The tile's x is the cell's z times 10 and its y is minus the cell's x times 10.
		Assert.Equal(new Vector3(30, -30, 0), tile.localPosition);	// cell x 3, z 3 (cells of 10)
		// 12 falls in cell 1 and 45 in cell 4 with cells of 10, giving 40, -10.
		Player.transform.position = new Vector3(12, 0, 45);
		Run("frames 2");
		Assert.Equal(new Vector3(40, -10, 0), tile.localPosition);	// x 1, z 4
		game.miniMap.SetTeam(1);
		// Team 1 mirrors each cell index as 6 - 1 - index.
		Assert.Equal(new Vector3(10, -40, 0), tile.localPosition);	// x 6 - 1 - 1, z 6 - 4 - 1

		Enemy(0).RoleParams.SetVal(EParamType.HP, 0);	// its tile goes with it
		Run("frames 2");
		game.miniMap.SetTeam(0);
		// With the dead enemy's tile gone, switching back to team 0 must still work and restore
		// 40, -10.
		Assert.Equal(new Vector3(40, -10, 0), tile.localPosition);
	}

	[Fact]
	public void EnvironmentFollowsTheOptionAndBreaksUnderThePlayer()
	{
		Battle(2);
		Run("click Menu", "click BattleOptions", "pick Environment 1", "click Apply", "click Resume", "frames 2");
		Assert.Null(Active("tree"));
		Run("click Menu", "click BattleOptions", "pick Environment 0", "click Apply", "click Resume", "frames 2");
		Assert.NotNull(Active("tree"));

		string[] names = { "tree", "watertower" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject env = Active(names[i]);
			// The player is placed on the object's ground point.
			Player.transform.position = new Vector3(env.transform.position.x, 0, env.transform.position.z);
			Run("frames 2");
			// The comparison with null is true once the object has been destroyed.
			Assert.True(env == null);
			// The effects add up, one per broken object.
			Assert.Equal(i + 1, Host.SceneObjects.Count(g => g.name == "envdeath(Clone)"));
		}
	}
}
