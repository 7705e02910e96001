/*
 * Record types for static game tables, one public Sql2Cs.Variant field per column, read through
 * .Value as Bullet and the interactors do. Rows refer to each other by integer ids: a weapon names
 * its bullet_id and weapon_type_id, a bullet its bullet_type_id and interactor_id, a wave its
 * dungeonid and vehicleid. Loaded tables are reached through StaticDb.Instance, looked up by id as
 * in StaticDb.Instance.bullet[id].
 */
using UnityEngine;

namespace StaticData {
	public class bullet {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
		/// <summary>
		/// Bullet branches on this: 1 flies and explodes on contact, 2 is a stationary mine.
		/// </summary>
		public Sql2Cs.Variant<int> bullet_type_id;
		/// <summary>
		/// Units per second of forward travel in Bullet's tick.
		/// </summary>
		public Sql2Cs.Variant<float> speed;
		public Sql2Cs.Variant<float> explosion_radius;
		/// <summary>
		/// Used by interactors as a heal or speed percentage in AddHp and AddSpeed, a flat modifier
		/// in AddDamageMult, and a tenths multiplier on caster damage in ApplyDamage.
		/// </summary>
		public Sql2Cs.Variant<int> power;
		/// <summary>
		/// Seconds after spawn or pool reawakening before the view explodes on its own.
		/// </summary>
		public Sql2Cs.Variant<float> life_time;
		public Sql2Cs.Variant<int> interactor_id;
	}

	public class bullet_type {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
	}

	public class dungeon {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
		public Sql2Cs.Variant<string> prefab;
		public Sql2Cs.Variant<string> store_id;
		public Sql2Cs.Variant<int> price_goldcube;
		public Sql2Cs.Variant<int> price_silvercoin;
		public Sql2Cs.Variant<int> show_in_game;
		public Sql2Cs.Variant<int> progress;
	}

	public class interactor {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
		/// <summary>
		/// Seconds after Init before Interactor.Update flags the effect as ended.
		/// </summary>
		public Sql2Cs.Variant<float> max_time;
	}

	public class prices {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> itemname;
		public Sql2Cs.Variant<int> price_ingoldcube;
		public Sql2Cs.Variant<int> price_insilvercoin;
	}

	public class text {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> key;
		/// <summary>
		/// Each language column holds the string for this row's key.
		/// </summary>
		public Sql2Cs.Variant<string> ru;
		public Sql2Cs.Variant<string> en;
		public Sql2Cs.Variant<string> pl;
	}

	public class vehicle {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
		public Sql2Cs.Variant<string> prefab;
		public Sql2Cs.Variant<string> store_id;
		public Sql2Cs.Variant<int> price;
		public Sql2Cs.Variant<int> show_in_game;
		public Sql2Cs.Variant<int> can_random_buy;
		public Sql2Cs.Variant<int> hardness;
		public Sql2Cs.Variant<int> speed;
		public Sql2Cs.Variant<int> attackspeed;
		public Sql2Cs.Variant<int> damage;
		public Sql2Cs.Variant<int> price_goldcube;
		public Sql2Cs.Variant<int> price_silvercoin;
		public Sql2Cs.Variant<int> specweaponid;
	}

	public class waves {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<int> dungeonid;
		/// <summary>
		/// Position of this wave within its dungeon, with count enemies of vehicleid.
		/// </summary>
		public Sql2Cs.Variant<int> number;
		public Sql2Cs.Variant<int> vehicleid;
		public Sql2Cs.Variant<int> hardness;
		public Sql2Cs.Variant<int> speed;
		public Sql2Cs.Variant<int> damage;
		public Sql2Cs.Variant<int> attackspeed;
		public Sql2Cs.Variant<int> behavior;
		public Sql2Cs.Variant<int> count;
		public Sql2Cs.Variant<int> reward_ingoldcube;
		public Sql2Cs.Variant<int> reward_insilvercoin;
		public Sql2Cs.Variant<int> oneenemy_reward_ingoldcube;
		public Sql2Cs.Variant<int> oneenemy_reward_insilvercoin;
	}

	public class weapon {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
		public Sql2Cs.Variant<float> cooldown;
		public Sql2Cs.Variant<int> bullets_per_attack;
		public Sql2Cs.Variant<int> bullets_count;
		public Sql2Cs.Variant<int> bullet_id;
		public Sql2Cs.Variant<int> weapon_type_id;
		public Sql2Cs.Variant<float> scatter;
		public Sql2Cs.Variant<int> is_alt;
	}

	public class weapon_type {
		public Sql2Cs.Variant<int> id;
		public Sql2Cs.Variant<string> name;
	}

} //namespace StaticData
