using UnityEngine;
using LevelObjects;

namespace dorveno
{
	// a bot of a wave: it turns its cannon to the player and fires when it is in range
	public class enemy : tankobject
	{
		public float m_fAttackRange = 25.0f;
		public Transform explosionEffect;

		// the wave that brought it (game sets it before its Start)
		public StaticData.waves Wave { get; set; }

		void Start()
		{
			objTag = SO_TYPE.AI;

			tank = Factory.Instance.InstanceTankView(Wave.vehicleid.Value, transform);
			game.CopyComponent(tank.GetComponent<BoxCollider>(), gameObject);

			// as player.Start turns a vehicle record into params
			int hp = Wave.hardness.Value;
			int damage = Wave.damage.Value;
			int speed = (int)game.Lerp(7, 14, Wave.speed.Value / 100.0f);
			int reloaddelay = (int)game.Lerp(0.5f * 1000, 1.5f * 1000, 1.0f - Wave.attackspeed.Value / 100.0f);

			RoleParams.AddRoleParam(EParamType.HP, "hp", hp, hp, hp);
			RoleParams.AddRoleParam(EParamType.MOVE_SPEED, "move_speed", speed, 100, speed);
			tankspeed = speed;
			RoleParams.AddRoleParam(EParamType.DAMAGE_MULT, "damage_mult", 100, 1000, 100);
			RoleParams.AddRoleParam(EParamType.DAMAGE, "damage", damage, 4 * 1000, damage);
			RoleParams.AddRoleParam(EParamType.ATTACK_COOLDOWN, "attack_cd", reloaddelay, 10 * 1000, reloaddelay);
		}

		// the way to the player on the ground, or zero when it can't be seen
		Vector3 ToPlayer()
		{
			if (game.mplayer == null || game.mplayer.invisible || game.mplayer.IsDestroyed)
			{
				return Vector3.zero;
			}
			Vector3 vTo = game.mplayer.transform.position - transform.position;
			vTo.y = 0;
			return vTo;
		}

		protected override void Update()
		{
			base.Update();
			if (IsDestroyed || tank == null)
			{
				return;
			}

			Vector3 vTo = ToPlayer();
			if (vTo.sqrMagnitude < 0.01f)
			{
				return;
			}

			tank.m_cannon.rotation = Quaternion.LookRotation(vTo.normalized);
			if (vTo.magnitude <= m_fAttackRange)
			{
				TryAttack(tank.m_bulletSpawn.position, tank.m_cannon.forward);
			}
		}


		protected override void OnPropertyChanged(string strName)
		{
			base.OnPropertyChanged(strName);

			if (strName.Equals("hp") && !IsDestroyed && RoleParams.GetVal(EParamType.HP) <= 0)
			{
				IsDestroyed = true;

				Factory.Instance.SpawnEffect(explosionEffect, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, 0, 0), 7);

				game.Instance.currenemys.Remove(this);
				wboglobal.GData.AddSilverCoins(Wave.oneenemy_reward_insilvercoin.Value);
				wboglobal.GData.AddGoldCubes(Wave.oneenemy_reward_ingoldcube.Value);

				Destroy(gameObject);
			}
		}
	}
}
