// The prefabs that the scenes share, as blank placeholders: a TankView per vehicle, weapon icons, effects,
// and the pooled objects that Factory takes from Resources (bullets by record name, "turret", "sloweffect",
// "fasteffect") plus the interactor view "Shield". Made once as assets; MakeFactory registers them and
// builds the scene's "Factory".
using System.Collections.Generic;
using UnityEngine;
using dorveno;
using dorveno.bullets;
using LevelObjects;

public static class Prefabs
{
	static Transform s_explosion;
	static Transform s_bulletExplosion;
	static Transform s_fireDown;
	static Transform s_envDeath;
	static readonly List<Factory.TankPrefab> s_tanks = new List<Factory.TankPrefab>();
	static readonly List<Factory.WeaponSprite> s_sprites = new List<Factory.WeaponSprite>();
	static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();

	// the explosion of a tank or turret
	public static Transform Explosion
	{
		get { Make(); return s_explosion; }
	}

	// what a destroyed environment object leaves (with a Rigidbody: trash needs one)
	public static Transform EnvDeath
	{
		get { Make(); return s_envDeath; }
	}

	// the scene's "Factory" holding the prefabs; also registers the Resources names
	public static Factory MakeFactory()
	{
		Make();
		foreach (KeyValuePair<string, Object> kv in s_resources)
		{
			Host.RegisterResource(kv.Key, kv.Value);
		}
		Factory factory = Kit.Go("Factory", null).AddComponent<Factory>();
		factory.m_arTankPrefabs = s_tanks.ToArray();
		factory.m_arWeaponSprites = s_sprites.ToArray();
		factory.firedownexplosion = s_fireDown;
		return factory;
	}

	// the TankView prefab of a vehicle: "body" (MeshRenderer), "cannon" (MeshRenderer) > "bulletspawn", a BoxCollider
	static TankView MakeTankView(int id)
	{
		GameObject root = Kit.Go("tank_" + id, null);
		BoxCollider box = root.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(3, 2, 4);
		TankView view = root.AddComponent<TankView>();
		GameObject body = Kit.Go("body", root.transform);
		view.m_body = body.transform;
		view.m_bodyRenderer = body.AddComponent<MeshRenderer>();
		view.m_bodyRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
		GameObject cannon = Kit.Go("cannon", root.transform);
		cannon.transform.localPosition = new Vector3(0, 1.5f, 0);
		cannon.AddComponent<MeshRenderer>();
		view.m_cannon = cannon.transform;
		view.m_bulletSpawn = Kit.Go("bulletspawn", cannon.transform).transform;
		view.m_bulletSpawn.localPosition = new Vector3(0, 0, 2.5f);
		return view;
	}

	static Transform MakeEffect(string name)
	{
		GameObject go = Kit.Go(name, null);
		go.AddComponent<ParticleSystem>();
		return go.transform;
	}

	// a pooled bullet named as its record: simple_bullet, a trigger box, a kinematic Rigidbody
	static simple_bullet MakeBullet(StaticData.bullet record)
	{
		GameObject go = Kit.Go(record.name.Value, null);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 0.5f, 0.5f);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		simple_bullet bullet = go.AddComponent<simple_bullet>();
		bullet.bulletID = record.id.Value;
		bullet.m_explosionEffect = s_bulletExplosion;
		return bullet;
	}

	// "turret" (pooled): turret with "turretView" > "bulletspawn"
	static turret MakeTurret()
	{
		GameObject go = Kit.Go("turret", null);
		go.AddComponent<ObjectInPool>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(2, 2, 2);
		go.AddComponent<MeshRenderer>();
		turret t = go.AddComponent<turret>();
		t.objTag = SO_TYPE.PLAYER;
		t.explosionEffect = s_explosion;
		t.turretView = Kit.Go("turretView", go.transform).transform;
		t.turretView.localPosition = new Vector3(0, 1.5f, 0);
		t.m_bulletSpawn = Kit.Go("bulletspawn", t.turretView).transform;
		t.m_bulletSpawn.localPosition = new Vector3(0, 0, 2);
		return t;
	}

	static ObjectInPool MakePooledEffect(string name)
	{
		Transform t = MakeEffect(name);
		return t.gameObject.AddComponent<ObjectInPool>();
	}

	// the shield around its target: a trigger box that stops enemy shells
	static ShieldInteractorView MakeShield()
	{
		GameObject go = Kit.Go("Shield", null);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(7, 3, 7);
		go.AddComponent<ParticleSystem>();
		return go.AddComponent<ShieldInteractorView>();
	}

	static void Make()
	{
		if (s_explosion != null)
		{
			return;
		}
		s_tanks.Clear();
		s_sprites.Clear();
		s_resources.Clear();

		Host.BeginAssets();
		s_explosion = MakeEffect("explosion");
		s_bulletExplosion = MakeEffect("bulletexplosion");
		s_fireDown = MakeEffect("firedownexplosion");
		s_envDeath = MakeEffect("envdeath");
		s_envDeath.gameObject.AddComponent<Rigidbody>();

		foreach (KeyValuePair<long, StaticData.vehicle> kv in StaticDb.Instance.vehicle)
		{
			Factory.TankPrefab tp = new Factory.TankPrefab();
			tp.m_iVehicleId = kv.Value.id.Value;
			tp.m_view = MakeTankView(tp.m_iVehicleId);
			s_tanks.Add(tp);
		}
		foreach (KeyValuePair<long, StaticData.weapon> kv in StaticDb.Instance.weapon)
		{
			Factory.WeaponSprite ws = new Factory.WeaponSprite();
			ws.m_iWeaponId = kv.Value.id.Value;
			ws.m_sprite = new Sprite();
			ws.m_sprite.name = "icon_" + kv.Value.name.Value;
			s_sprites.Add(ws);
		}
		foreach (KeyValuePair<long, StaticData.bullet> kv in StaticDb.Instance.bullet)
		{
			s_resources[kv.Value.name.Value] = MakeBullet(kv.Value).gameObject;
		}
		s_resources["turret"] = MakeTurret().gameObject;
		s_resources["sloweffect"] = MakePooledEffect("sloweffect").gameObject;
		s_resources["fasteffect"] = MakePooledEffect("fasteffect").gameObject;
		s_resources["Shield"] = MakeShield().gameObject;
		Host.EndAssets();
	}
}
