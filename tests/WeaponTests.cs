using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using dorveno;
using dorveno.bullets;
using LevelObjects;
using Xunit;

// a battle entered as the dungeon screen's Start enters it: the save's tank and dungeon, then "dungeon02";
// the player is made invisible so the wave's bots hold still and hold fire
public abstract class BattleTest : GameTest
{
	protected player Player;

	/// <summary>
	/// The save's tank and dungeon are set before the scene loads, so the battle starts with them.
	/// The player exists only after the load, so it is made invisible afterwards.
	/// </summary>
	protected void Battle(int iTank)
	{
		Save.selectedDBID = iTank;
		Save.selectedDungeonDBID = 2;
		SceneManager.LoadScene("dungeon02");
		Run("frames 3");
		Player = game.mplayer;
		Player.invisible = true;
	}

	protected static enemy Enemy(int i)
	{
		return game.Instance.currenemys[i];
	}

	protected static int Hp(sceneobject so)
	{
		return so.RoleParams.GetVal(EParamType.HP);
	}

	// a base shell from the pool, as BaseWeapon fires one
	protected static simple_bullet Shell(tankobject caster, Vector3 at, Vector3 dir)
	{
		// Bullet 1 comes from the factory pool. The caster is set so that shields and mines can
		// tell whose shell it is.
		simple_bullet b = Factory.Instance.InstanceBullet(1, at).GetComponent<simple_bullet>();
		b.ownerCaster = caster;
		b.dir = dir;
		return b;
	}
}

public class WeaponTests : BattleTest
{
	[Fact]
	public void DrivingOverABonusGivesItsWeaponAndItComesBack()
	{
		Battle(2);
		bonus b = Scene<bonus>();
		Vector3 at = Player.transform.position;
		// b is the scene's bonus used as a template. Each copy takes the fixedBonusId set just
		// before it is made.
		b.fixedBonusId = 0;	// "gun": speed_gun (2) replaces the main gun
		Object.Instantiate(b, at, Quaternion.identity);
		b.fixedBonusId = 5;	// "shield": alt_shield (7) fills the ALT slot
		bonus shield = Object.Instantiate(b, at + Vector3.right, Quaternion.identity);
		Run("frames 2");

		Assert.Equal(2, Player.CurrWeapon.Id);
		Assert.Equal(7, Player.AltWeapon.Id);
		Assert.False(shield.haveBonus);
		// b is the template at its own place, not one of the copies beside the player.
		Assert.False(b.TryPickUp(Player));	// out of its radius
		// After 500 frames the picked-up shield bonus has returned.
		Run("frames 500");
		Assert.True(shield.haveBonus);
	}

	[Fact]
	public void HealIsCappedAtTheMaximumAndTheEmptyAltWeaponIsDropped()
	{
		Battle(2);
		// Each shot heals 20. 10 + 20 gives 30, then 30 + 20 = 50 is capped at the maximum of 40.
		Player.TryPickUpWeapon(6);	// alt_add_hp: 2 shots of half the revive hp (40)
		Player.RoleParams.SetVal(EParamType.HP, 10);
		Run("click WeaponAlt", "frames 5");
		Assert.Equal(30, Hp(Player));
		Run("frames 50", "click WeaponAlt", "frames 5");
		Assert.Equal(40, Hp(Player));
		Assert.Null(Player.AltWeapon);
	}

	[Fact]
	public void SpeedAndFreezeModifiersLastTheirTime()
	{
		Battle(7);	// Frost: its special weapon freezes
		// The increase is integer half the speed, so a speed of 10 becomes 15.
		int iSpeed = (int)Player.tankspeed;
		enemy e = Enemy(0);
		float fEnemySpeed = e.tankspeed;
		int iEnemyCd = e.AttackSpeed;
		// The enemy is put 8 units ahead of the cannon so the freeze reaches it.
		e.transform.position = Player.transform.position + Player.View.m_cannon.forward * 8;
		Player.TryPickUpWeapon(5);	// alt_add_speed: + half the speed for 5 s
		Run("click WeaponAlt", "click Activate", "frames 30");

		Assert.Equal(iSpeed + iSpeed / 2, Player.tankspeed);
		Assert.Equal(0, e.tankspeed);
		Assert.Equal(1000000, e.AttackSpeed);	// it can't fire
		// After 250 more frames both the speed-up and the freeze have ended, and each value is
		// back to what it was.
		Run("frames 250");
		Assert.Equal(iSpeed, Player.tankspeed);
		Assert.Equal(fEnemySpeed, e.tankspeed);
		Assert.Equal(iEnemyCd, e.AttackSpeed);
	}

	[Fact]
	public void ShieldSendsEnemyShellsBackAndLetsItsCastersThrough()
	{
		Battle(2);
		Player.TryPickUpWeapon(7);
		Run("click WeaponAlt", "frames 5");
		Assert.NotNull(Player.GetComponentInChildren<ShieldInteractorView>());

		Vector3 at = Player.transform.position;
		// The enemy shell is spent against the shield without lowering the player's 40 hp. The
		// player's own shell is still live and has moved more than 4 units away.
		simple_bullet enemyShell = Shell(Enemy(0), at + Vector3.right * 6, Vector3.left);
		simple_bullet ownShell = Shell(Player, at, Vector3.forward);
		Run("frames 10");
		Assert.False(enemyShell.Used);
		Assert.Equal(40, Hp(Player));
		Assert.True(ownShell.Used);
		Assert.True((ownShell.transform.position - at).magnitude > 4);
	}

	[Fact]
	public void TurretShootsAnEnemyInItsViewAndNotOneOutside()
	{
		Battle(3);	// Hunter: its special weapon is a turret
		enemy near = Enemy(0), far = Enemy(1);
		near.transform.position = new Vector3(30, 0, 42);
		far.transform.position = new Vector3(8, 0, 30);	// 22 away, the view is 20
		Run("click Activate", "frames 200");

		// The turret stands at (30, 0, 30), 12 units from the near enemy. The far enemy keeps its
		// 20 hp.
		Assert.Equal(new Vector3(30, 0, 30), Scene<turret>().transform.position);
		Assert.DoesNotContain(near, game.Instance.currenemys);
		Assert.Equal(20, Hp(far));
	}

	[Fact]
	public void AMineBurstsWhenAnEnemyTouchesIt()
	{
		Battle(2);
		Player.TryPickUpWeapon(8);
		Run("click WeaponAlt", "frames 20");
		simple_bullet mine = Object.FindObjectsOfType<simple_bullet>().Single(b => b.bulletID == 8);
		Assert.True(mine.Used);	// its caster beside it does not set it off

		enemy e = Enemy(0);
		e.transform.position = mine.transform.position;
		Run("frames 3");
		Assert.False(mine.Used);
		Assert.DoesNotContain(e, game.Instance.currenemys);	// 30 x 8 / 10 = 24 > 20 hp
	}

	[Fact]
	public void ARandomBonusCanBeAnyOfItsTypes()
	{
		Battle(2);
		bonus b = Scene<bonus>();
		// A fixed seed makes the 100 draws repeatable. Each copy has exactly one active type, and
		// every type must come up at least once.
		Random.InitState(1);
		HashSet<string> drawn = new HashSet<string>();
		for (int i = 0; i < 100; i++)
		{
			bonus copy = Object.Instantiate(b, new Vector3(0, 50, 0), Quaternion.identity);
			drawn.Add(copy.m_types.Single(t => t.gameObject.activeSelf).name);
			Object.Destroy(copy.gameObject);
		}
		Assert.Equal(b.m_types.Select(t => t.name).OrderBy(n => n), drawn.OrderBy(n => n));
	}

	[Fact]
	public void ASpecialWeaponGainedLaterCanBeFired()
	{
		Battle(2);	// Scout: no special weapon
		Run("frames 2");
		Assert.Null(Active("Activate"));
		// Weapon 10 is a special weapon. The Activate button must appear once it is gained.
		Player.TryPickUpWeapon(10);
		Run("frames 2", "click Activate", "frames 5");
		Assert.NotNull(Scene<turret>());
	}

	// each target keeps its own modifier, whatever is worked out for the next one; a fraction multiplies
	[Fact]
	public void ModifiersAreEachTargetsOwnAndFractionsMultiply()
	{
		Battle(7);	// Frost: its special weapon freezes
		enemy e0 = Enemy(0), e1 = Enemy(1);
		// Halving e1's speed and cooldown gives it values that differ from e0's, so a leak from
		// one target's modifier into the other's would show.
		e1.RoleParams.SetVal(EParamType.MOVE_SPEED, e0.RoleParams.GetVal(EParamType.MOVE_SPEED) / 2);
		e1.RoleParams.SetVal(EParamType.ATTACK_COOLDOWN, e0.RoleParams.GetVal(EParamType.ATTACK_COOLDOWN) / 2);
		e0.transform.position = Player.transform.position + Player.View.m_cannon.forward * 8;
		e1.transform.position = e0.transform.position + Vector3.right * 2;
		Run("click Activate", "frames 30");
		e0.RoleParams.SetVal(EParamType.HP, Hp(e0) - 1);	// a hit works its params out again
		Assert.Equal(0, e0.tankspeed);
		Assert.Equal(1000000, e0.AttackSpeed);

		int iSpeed = (int)Player.tankspeed;
		simple_bullet speed = Factory.Instance.InstanceBullet(5, Player.transform.position).GetComponent<simple_bullet>();
		speed.bulletID = 5;
		// Interactor 3 applies the speed shell to the player and e1 together. Setting HP works the
		// player's params out again, and the player must then have its own 1.5x speed.
		game.Instance.RunInteractor(3, new List<sceneobject> { Player, e1 }, speed);
		Player.RoleParams.SetVal(EParamType.HP, 10);
		Assert.Equal(iSpeed + iSpeed / 2, Player.tankspeed);

		int iDamage = Player.RoleParams.GetVal(EParamType.DAMAGE);
		// A MULT of 0.5 adds half, so a damage of 10 becomes 15.
		Player.RoleParams.AddModifier(EParamType.DAMAGE, new Modifier { ApplyType = EApplyType.MULT, ValueType = EValueType.VALUE, Value = 0.5f });
		Assert.Equal((int)(iDamage * 1.5f), Player.RoleParams.GetVal(EParamType.DAMAGE));
	}

	[Fact]
	public void AnEffectKeepsItsViewWhenRepeatedAndTheNextOneReplacesItsSpeed()
	{
		Battle(2);
		float fSpeed = Player.tankspeed;
		Assert.True(Player.AddEffect(tankobject.Effects.DOUBLESLOW, 5));
		Assert.True(Player.AddEffect(tankobject.Effects.DOUBLESLOW, 5));	// the same again: more time
		Run("frames 2");
		Assert.Contains(Player.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("sloweffect"));
		Assert.Equal(fSpeed / 2, Player.tankspeed);

		// The speed effect replaces the slow one instead of cancelling it, giving 2x rather than
		// 1x. After 260 frames it has run out and the speed is back to its start.
		Assert.True(Player.AddEffect(tankobject.Effects.DOUBLESPEED, 5));
		Assert.Equal(fSpeed * 2, Player.tankspeed);
		Run("frames 260");
		Assert.Equal(fSpeed, Player.tankspeed);
	}
}
