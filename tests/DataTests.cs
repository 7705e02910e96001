/*
 * Cross-checks the static database: each weapon's bullet, each bullet's interactor and each
 * interactor's class must exist. It also checks that bonus weapon names resolve and that each
 * vehicle in use has a record and a prefab.
 */
using System.Linq;
using StaticData.Bonuses;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	static StaticData.Data Db
	{
		get { return StaticDb.Instance; }
	}

	[Fact]
	public void WeaponsBulletsAndInteractorsJoin()
	{
		Assert.True(Db.bullet.ContainsKey(1));
		foreach (var w in Db.weapon.Values)
		{
			// The message names the weapon whose bullet is missing.
			Assert.True(Db.bullet.ContainsKey(w.bullet_id.Value), w.name.Value);
		}
		foreach (var b in Db.bullet.Values)
		{
			Assert.True(Db.interactor.ContainsKey(b.interactor_id.Value), b.name.Value);
		}
		foreach (var i in Db.interactor.Values)
		{
			// game.cs creates the class by this name; "Shield" is a view only
			Assert.True(i.name.Value == "Shield" || typeof(dorveno.Interactors.Interactor).Assembly.GetType("dorveno.Interactors." + i.name.Value) != null, i.name.Value);
		}
	}

	[Fact]
	public void BonusNamesResolveToMainOrAltWeapons()
	{
		// the names that dorveno/bonus.cs maps its bonus types to
		foreach (string n in new[] { "base", "speed_gun", "shootgun", "sniper", "alt_add_speed", "alt_add_hp", "alt_shield", "alt_mine", "alt_add_damage_mult" })
		{
			// An alt_ prefix must match is_alt 1 and every other name is_alt 0.
			Bonus b = BonusDb.getByWeaponName(n);
			Assert.Equal(n, b.m_recordWeapon.name.Value);
			Assert.Equal(n.StartsWith("alt_") ? 1 : 0, b.m_recordWeapon.is_alt.Value);
		}
		// An unknown name gives null rather than an error.
		Assert.Null(BonusDb.getByWeaponName("nothing"));
	}

	[Fact]
	public void SelectableVehiclesHaveRecordsAndTheListShowsShownOnes()
	{
		// Two frames let the tank list fill.
		Run("frames 2");
		int[] listed = Host.SceneObjects.Select(go => go.GetComponent<tanklist_item>()).Where(i => i != null).Select(i => i.elementDBID).ToArray();
		// The list must show the shown vehicles in database order.
		Assert.Equal(Db.vehicle.Values.Where(v => v.show_in_game.Value > 0).Select(v => v.id.Value), listed);
		// player.cs's default 13, the starter pack's 50, a new player's tanks, the listed ones, the waves' enemies
		foreach (int id in listed.Concat(Save.avaliableTanksDBID).Concat(Db.waves.Values.Select(w => w.vehicleid.Value)).Concat(new[] { 13, 50 }))
		{
			int spec = Db.vehicle[id].specweaponid.Value;
			// A negative specweaponid means none; any other must be a weapon with is_alt 2.
			Assert.True(spec < 0 || Db.weapon[spec].is_alt.Value == 2, "vehicle " + id);
			// The factory must also hold a tank prefab for each of these ids.
			Assert.True(Scene<LevelObjects.Factory>().m_tanks.ContainsKey(id));
		}
	}
}
