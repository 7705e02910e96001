using UnityEngine;
using System.Collections.Generic;

namespace dorveno.bullets
{
	// a pooled shell, bomb or mine: it flies, bursts and hands its interactor to game
	public class simple_bullet : ObjectInPool
	{
		public int bulletID;
		public tankobject ownerCaster;
		public Vector3 dir;
		public float delay;

		public Transform m_explosionEffect;

		private float m_fStartTime;
		private bool m_bBurst;

		public StaticData.bullet Record
		{
			get { return StaticDb.Instance.bullet[bulletID]; }
		}

		// a shell that does not fly acts on its caster's side where it is laid
		bool IsSelfCast
		{
			get { return Record.speed.Value <= 0 && Record.bullet_type_id.Value != 2; }
		}

		void Awake()
		{
			onAwake += OnAwakeFromPool;
		}

		void OnAwakeFromPool(bool bAwake)
		{
			if (bAwake)
			{
				m_fStartTime = Time.time;
				m_bBurst = false;
				delay = 0;
				ownerCaster = null;
			}
		}

		void FixedUpdate()
		{
			if (!Used || m_bBurst)
			{
				return;
			}

			float fAge = Time.time - m_fStartTime - delay;
			if (fAge < 0)
			{
				return;
			}

			StaticData.bullet record = Record;
			if (fAge >= record.life_time.Value)
			{
				Burst(null);
				return;
			}

			if (record.bullet_type_id.Value == 2)
			{
				return;
			}

			transform.position += dir * record.speed.Value * Time.fixedDeltaTime;

			// a falling bomb bursts on the ground
			if (dir.y < 0 && transform.position.y <= 0)
			{
				Burst(null);
			}
		}

		void OnTriggerEnter(Collider col)
		{
			OnHit(col);
		}

		void OnCollisionEnter(Collision col)
		{
			OnHit(col.collider);
		}

		void OnHit(Collider col)
		{
			if (!Used || m_bBurst || Time.time - m_fStartTime < delay)
			{
				return;
			}

			tankobject target = col.GetComponent<tankobject>();
			if (target != null && IsEnemy(target))
			{
				Burst(target);
			}
			// a flying shell bursts on a wall too (a static solid: tanks' own boxes move with their bodies)
			else if (target == null && !col.isTrigger && col.attachedRigidbody == null && !IsSelfCast && Record.bullet_type_id.Value != 2)
			{
				Burst(null);
			}
		}

		// the caster and its side are passed through
		bool IsEnemy(sceneobject obj)
		{
			// a caster gone meanwhile still has its side
			if ((object)ownerCaster == null)
			{
				return true;
			}
			return obj != ownerCaster && obj.objTag != ownerCaster.objTag;
		}

		void Burst(tankobject hit)
		{
			m_bBurst = true;
			StaticData.bullet record = Record;
			List<sceneobject> arTargets = new List<sceneobject>();

			if (IsSelfCast)
			{
				if (ownerCaster != null && !ownerCaster.IsDestroyed)
				{
					arTargets.Add(ownerCaster);
				}
			}
			else if (record.explosion_radius.Value <= 0)
			{
				if (hit != null)
				{
					arTargets.Add(hit);
				}
			}
			else
			{
				Vector3 vPos = transform.position;
				foreach (tankobject obj in FindObjectsOfType<tankobject>())
				{
					Vector3 vDist = obj.transform.position - vPos;
					vDist.y = 0;
					if (!obj.IsDestroyed && IsEnemy(obj) && vDist.magnitude <= record.explosion_radius.Value)
					{
						arTargets.Add(obj);
					}
				}
			}

			if (m_explosionEffect != null && LevelObjects.Factory.Instance != null)
			{
				LevelObjects.Factory.Instance.SpawnEffect(m_explosionEffect, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, 0, 0), 3);
			}

			if (arTargets.Count > 0 && game.Instance != null)
			{
				game.Instance.RunInteractor(record.interactor_id.Value, arTargets, this);
			}

			SetNoUse(0);
		}
	}
}
