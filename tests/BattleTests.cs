/*
 * Plays the battle in dungeon02 through the host's command runner and checks the player tank, its
 * shells, enemy hit points and the controls. Enter reaches the battle by clicking through the
 * menus as a user would, and Shells and Hp read state back. Each test then moves objects, swaps
 * weapons or lays shells directly, runs frames and compares. At a time scale of 1 each frame is
 * 0.02 s of game time, which is what the frame counts below are sized against.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using dorveno;
using dorveno.bullets;
using Utils.Joystick;
using Xunit;

// drive, aim, fire, damage (player tank 2, dungeon 2)
public class BattleTests : GameTest
{
	// from the tank selection into "dungeon02", as a user does
	internal static player Enter()
	{
		// The frame steps between clicks let each screen build before the next click looks for its
		// button; the assertion below fails the test if the route ends anywhere but dungeon02.
		Run("frames 5", "click StarterKitClose", "click Start", "frames 2", "click Desert", "click Start", "frames 2");
		Assert.Equal("dungeon02", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		return game.mplayer;
	}

	internal static simple_bullet[] Shells(tankobject owner)
	{
		// Only shells still in use and cast by this owner count, so burst shells and the enemies'
		// shells are left out.
		return Object.FindObjectsOfType<simple_bullet>().Where(b => b.Used && b.ownerCaster == owner).ToArray();
	}

	static int Hp(sceneobject o)
	{
		return o.RoleParams.GetVal(EParamType.HP);
	}

	[Fact]
	public void MoveJoystickDrivesThePlayerAndTheCameraFollows()
	{
		player p = Enter();
		Vector3 start = p.transform.position, cam = Camera.main.transform.position;
		// 25 frames of a held stick is 0.5 s of driving.
		Run("touch move 300 160", "frames 25");	// stick right: screen right is world +z

		Vector3 moved = p.transform.position - start;
		// x must stay within 0.01, so a pure right push gives no sideways drift.
		Assert.True(moved.z > 3 && Mathf.Abs(moved.x) < 0.01f, moved.ToString());
		// The camera must move at least as far as the tank and at most 7 units more.
		Assert.InRange(Camera.main.transform.position.z - cam.z, moved.z, moved.z + 7);	// plus its lead ahead of the tank
		// After the release and two settling frames, ten further frames must leave the tank
		// exactly in place: it does not coast.
		Run("release move", "frames 2");
		start = p.transform.position;
		Run("frames 10");
		Assert.Equal(start, p.transform.position);
	}

	// control mode 2: a tap aims at its ground point and fires; the move stick alone fires nothing
	[Fact]
	public void TapFiresAtTheTappedPointAndTheMoveStickAloneDoesNot()
	{
		// Set before Enter so the battle starts in this control mode.
		Save.m_ControlId = 1;
		player p = Enter();
		Run("touch move 300 160", "frames 5", "release move", "frames 2");
		Assert.Empty(Shells(p));

		// The expected direction runs from the cannon to the origin of the camera ray through the
		// tap, flattened to the ground plane; the shell's direction may differ by under 3 degrees.
		Vector3 aim = Camera.main.ScreenPointToRay(new Vector3(1000, 600, 0)).origin - p.View.m_cannon.position;
		aim.y = 0;
		Run("touch tap 1000 600", "frames 1");
		// Single also requires that exactly one shell came out of that one frame.
		Assert.True(Vector3.Angle(aim, Shells(p).Single().dir) < 3);
	}

	[Fact]
	public void ATapFollowsItsOwnFingerWhenAnEarlierOneLifts()
	{
		Save.m_ControlId = 1;
		Enter();
		// The move finger lifts after the first tap; the attack value must then report the second
		// tap at 900, 500, not a position from the finger that left.
		Run("touch move 300 160", "touch tap 1000 600", "frames 1", "release move", "touch tap 900 500", "frames 1");
		Assert.Equal(new Vector4(900, 500, 1, -1), Joystick.GetValue("attack"));
	}

	// a stick that does not return: a unit value, and a pointer that only slid over it is let go when it leaves
	[Fact]
	public void AStickThatDoesNotReturnGivesAUnitValueAndLetsGoOfAPassingPointer()
	{
		Enter();
		Joystick joy = Active("attack").GetComponent<Joystick>();
		// With m_bReturn false the value is not expected to spring back when the pointer leaves.
		joy.m_bReturn = false;
		PointerEventData e = new PointerEventData(EventSystem.current);
		e.pointerId = -1;
		e.position = new Vector2(1180, 160);
		// The mouse is put at the same point as the event, so the frame finds the pointer there as
		// well.
		Input.mousePosition = e.position;
		joy.OnPointerEnter(e);
		Run("frames 1");
		// 1180, 160 is the same point as the attack touch in the firing test, giving a unit value
		// of 1 along x.
		Assert.Equal(new Vector4(1, 0, 1, 0), Joystick.GetValue("attack"));

		// After the exit and a move away, the stick is let go: x and y keep their 1, 0 while z
		// drops to 0.
		joy.OnPointerExit(e);
		Input.mousePosition = new Vector3(1080, 260, 0);
		Run("frames 1");
		Assert.False(joy.IsUsing);
		Assert.Equal(new Vector4(1, 0, 0, 0), Joystick.GetValue("attack"));
	}

	[Fact]
	public void FiringSpendsAShellAndItsCooldownHoldsTheNext()
	{
		player p = Enter();
		p.TryPickUpWeapon(2);	// speed_gun: 40 shells
		Run("touch attack 1180 160", "frames 2");	// past 70 %: +z

		Assert.Single(Shells(p));
		Assert.Equal(39, p.CurrWeapon.CurrBulletsCount);
		float cooldown = p.CurrWeapon.Cooldown;
		// Runs three frames short of the cooldown, truncated: a 0.5 s cooldown gives 0.5 / 0.02 -
		// 3 = 22 frames. The count must still be 39 and the cooldown image partly filled; four
		// more frames cross the cooldown and the held stick fires again.
		Run("frames " + (int)(cooldown / 0.02f - 3));
		Assert.Equal(39, p.CurrWeapon.CurrBulletsCount);
		Assert.Contains("Count \"39\"", Run("screen"));
		Assert.True(Active("WeaponDefault").transform.Find("Cooldown").GetComponent<Image>().fillAmount > 0);
		Run("frames 4");
		Assert.Equal(38, p.CurrWeapon.CurrBulletsCount);
		// Once released, 60 frames must fire nothing more.
		Run("release attack", "frames 60");
		Assert.Equal(38, p.CurrWeapon.CurrBulletsCount);
	}

	[Fact]
	public void AHitTakesDamageTimesPowerOverTenAndTheX2BonusDoublesIt()
	{
		player p = Enter();
		enemy target = game.Instance.currenemys[0];
		foreach (enemy e in game.Instance.currenemys)
		{
			// With no attack range the enemies never shoot, so the player's HP changes only by the
			// shell under test.
			e.m_fAttackRange = 0;
		}
		// The target sits on the diagonal the shell is given below.
		target.transform.position = p.transform.position + new Vector3(-7, 0, -7);
		int hp = Hp(target), own = Hp(p);
		// Integer arithmetic, truncated: DAMAGE 30 with power 15 gives 30 * 15 / 10 = 45.
		int damage = p.RoleParams.GetVal(EParamType.DAMAGE) * StaticDb.Instance.bullet[1].power.Value / 10;

		// a shell laid inside its caster (as the dual gun lays its second one) passes through it
		simple_bullet shell = LevelObjects.Factory.Instance.InstanceBullet(1, p.transform.position + Vector3.up).GetComponent<simple_bullet>();
		// The factory only places the object, so id, owner and direction are set by hand.
		shell.bulletID = 1;
		shell.ownerCaster = p;
		shell.dir = new Vector3(-1, 0, -1).normalized;
		Run("frames 30");
		Assert.Equal(hp - damage, Hp(target));
		// The shell starts inside its caster, yet its caster's HP must not change.
		Assert.Equal(own, Hp(p));

		p.TryPickUpWeapon(9);	// alt_add_damage_mult: a self-cast shell raising DAMAGE_MULT by 100
		Run("click WeaponAlt", "frames 60");
		// The bonus shell raises DAMAGE_MULT from 100 to 200.
		Assert.Equal(200, p.RoleParams.GetVal(EParamType.DAMAGE_MULT));
		Run("touch attack 1000 240", "frames 1", "release attack", "frames 30");	// diagonally back-left
		// The total is the first hit plus one doubled hit: damage + 2 * damage.
		Assert.Equal(hp - 3 * damage, Hp(target));
	}

	[Fact]
	public void AShellBurstsOnAWall()
	{
		player p = Enter();
		// Fired toward the wall, the shell must burst within 40 frames with its explosion near the
		// wall's face at x 10.
		Run("touch attack 1080 260", "frames 2", "release attack");	// stick up: world -x, toward the wall at x 0..10
		simple_bullet shell = Shells(p).Single();
		Run("frames 40");

		Assert.False(shell.Used);
		Assert.InRange(Active("bulletexplosion(Clone)").transform.position.x, 9.5f, 11f);
	}

	[Fact]
	public void AnExplosionHitsEveryEnemyInItsRadiusOnly()
	{
		player p = Enter();
		// The blast point lies 10 units ahead of the player along +z.
		Vector3 at = p.transform.position + new Vector3(0, 0, 10);
		enemy in1 = game.Instance.currenemys[0], in2 = game.Instance.currenemys[1];
		enemy outside = Object.Instantiate(game.Instance.m_enemyPrefab, at + new Vector3(5, 0, 0), Quaternion.identity);
		outside.Wave = in1.Wave;
		// Distances from the blast point: 2 and 3 for the two inside, 5 for the one outside,
		// against a radius of 4.
		in1.transform.position = at + new Vector3(2, 0, 0);
		in2.transform.position = at + new Vector3(0, 0, -3);
		foreach (enemy e in new[] { in1, in2, outside })
		{
			e.m_fAttackRange = 0;
		}
		// One frame applies the new positions before HP is read; all three are expected to start
		// at in1's HP.
		Run("frames 1");
		int hp = Hp(in1);

		simple_bullet bomb = LevelObjects.Factory.Instance.InstanceBullet(10, at + Vector3.up * 3).GetComponent<simple_bullet>();	// radius 4
		bomb.bulletID = 10;
		bomb.ownerCaster = p;
		// Laid 3 units up and falling straight down, the bomb bursts at the blast point.
		bomb.dir = Vector3.down;
		Run("frames 20");

		Assert.False(bomb.Used);
		int damage = p.RoleParams.GetVal(EParamType.DAMAGE) * bomb.Record.power.Value / 10;
		Assert.Equal(new[] { hp - damage, hp - damage, hp }, new[] { Hp(in1), Hp(in2), Hp(outside) });
	}
}
