/*
 * Drives the client-side view of a projectile. On start it loads its static bullet record, and a
 * repeating 0.02 s tick then moves it forward at the record's speed until its life time runs out,
 * when it is marked exploded. The object is pooled, so the awake callback resets the start time,
 * position and rigidbody and restarts the tick, and the sleep callback cancels it. Record type 1
 * flies and explodes at its first contact point. Type 2 stays at its start position, blinks a
 * marker and explodes only when it touches an item view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MMO.Client.Unity;
using dorveno;

namespace LevelObjects
{
	public class Bullet : ItemView
	{
		public Transform m_explosionEffect;
		/// <summary>
		/// Spawned only when a type 1 bullet touches a collider carrying an ItemView, on itself or
		/// on its parent.
		/// </summary>
		public Transform m_hitExplosionEffect;
		public Transform m_mineBipBipView;
		public dorveno.tankobject Caster=null;
		public int m_iBulletId = 1;
		/// <summary>
		/// Loaded once in OnStart from m_iBulletId; reawakening from the pool does not reload it.
		/// </summary>
		StaticData.bullet m_bulletRecord;
		private Vector3 m_vOldPos;
		/// <summary>
		/// Once set, the tick stops moving the bullet; set by Explosion and on detach.
		/// </summary>
		bool m_bExplosion;
		float m_fStartTime;
		Vector3 m_vStartPos;
		AudioSource m_audio;
		/// <summary>
		/// Time of the previous tick, so movement uses real elapsed time rather than the nominal
		/// 0.02 s interval.
		/// </summary>
		float m_fOldUpdateTime;


		public override float DestroyDelay
		{
			get
			{
				return 1.0f;
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Removed again in OnEnd; this callback is what restarts the tick when the pooled
			// object is reused.
			GetComponent<ObjectInPool>().onAwake += OnAwakeFromPool;
			m_bulletRecord = StaticDb.Instance.bullet[m_iBulletId];
			m_bExplosion = false;
			m_fStartTime = Time.time;
			m_vStartPos = transform.position;
			m_fOldUpdateTime = Time.time;
			InvokeRepeating("OnUpdateBullet", 0.02f, 0.02f);

		}

		protected override void OnEnd()
		{
			GetComponent<ObjectInPool>().onAwake -= OnAwakeFromPool;
			base.OnEnd();
		}

		protected void OnAwakeFromPool(bool bAwake)
		{
			if (bAwake)
			{
				m_bExplosion = false;
				m_fStartTime = Time.time;
				m_vStartPos = transform.position;
				Rigidbody body = GetComponent<Rigidbody>();
				if (body != null)
				{
					body.angularVelocity = Vector3.zero;
					body.velocity = Vector3.zero;
				}
				m_fOldUpdateTime = Time.time;
				InvokeRepeating("OnUpdateBullet", 0.02f, 0.02f);
			}
			else
			{
				CancelInvoke("OnUpdateBullet");
			}
		}

		private void OnUpdateBullet()
		{
			// Exploded bullets, and ticks before a local player exists, change nothing.
			if (m_bExplosion)
			{
				return;
			}
			if (game.mplayer == null)
			{
				return;
			}

			// Example: speed 20 with ticks 0.02 s apart moves the bullet 0.4 units along its
			// forward axis.
			float deltaTime = Time.time - m_fOldUpdateTime;

			if (Time.time - m_fStartTime < m_bulletRecord.life_time.Value)
			{
				if (!m_bExplosion)
				{
					transform.position += transform.forward * m_bulletRecord.speed.Value * deltaTime;
				}
			}
			else
			{
				Explosion(transform.position);
			}

            // A type 2 mine is snapped back to its spawn or reawaken position on every tick,
            // cancelling the forward step.
            if (m_bulletRecord.bullet_type_id.Value == 2)
            {
                transform.position = m_vStartPos;
            }

			m_fOldUpdateTime = Time.time;
		}

		protected override void OnAttachItem()
		{
			Item.Moved += Item_Moved;
			Item.LookingTo += Item_LookingTo;
			// The item's rotation is in radians about the vertical axis and becomes a yaw in
			// degrees here.
			transform.rotation = Quaternion.Euler(0, Item.Rotation * Mathf.Rad2Deg, 0);

			if (m_bulletRecord.bullet_type_id.Value == 2)
			{
				StartCoroutine(AnimateMine());
			}

			m_audio = GetComponent<AudioSource>();
			if (m_audio != null)
			{
				m_audio.Play();
			}
		}

		protected override void OnDetachItem()
		{
			base.OnDetachItem();
			Item.Moved -= Item_Moved;
			Item.LookingTo -= Item_LookingTo;

			// Detaching always leaves the explosion effect flat on the ground at height 0.1 for 7
			// seconds.
			Factory.Instance.SpawnEffect(m_explosionEffect, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, 0, 0), 7.0f);
			m_bExplosion = true;
		}

		protected override void OnCollision(Collision col)
		{
			if (Item == null)
			{
				return;
			}
			if (m_bulletRecord.bullet_type_id.Value == 1)
			{
				ItemView item = col.collider.GetComponent<ItemView>();
				if (item == null && col.collider.gameObject.transform.parent != null)
				{
					item = col.collider.gameObject.transform.parent.GetComponent<ItemView>();
				}

				if (item != null)
				{
					// The reverse travel direction, flattened to the ground plane, places the hit
					// effect one unit back from the contact point, facing the way the bullet came.
					Vector3 vPos = -transform.forward;
					vPos.y = 0;
					vPos.Normalize();

					if (m_hitExplosionEffect != null)
					{
						Factory.Instance.SpawnEffect(m_hitExplosionEffect, col.contacts[0].point + vPos, Quaternion.LookRotation(vPos), 5.0f);
					}
				}
				
				// A type 1 bullet explodes on any contact, whether or not it hit an item view.
				Explosion(col.contacts[0].point);

			}
			else if (m_bulletRecord.bullet_type_id.Value == 2)
			{
				ItemView item = col.collider.GetComponent<ItemView>();
				if (item == null && col.collider.transform.parent != null)
				{
					item = col.collider.transform.parent.GetComponent<ItemView>();
				}

				if (item != null)
				{
					Explosion(transform.position);
				}
			}

		}


		IEnumerator AnimateMine()
		{
			yield return null;
			while (true)
			{
				yield return new WaitForSeconds(0.4f);
				// Toggles the blink marker every 0.4 s for as long as the coroutine runs.
				m_mineBipBipView.gameObject.SetActive(!m_mineBipBipView.gameObject.activeInHierarchy);
			}
		}
		/// <summary>
		/// Only freezes the bullet at the given point; effects are spawned by OnCollision and
		/// OnDetachItem.
		/// </summary>
		private void Explosion(Vector3 vPos)
		{
			m_bExplosion = true;
			transform.position = vPos;
		}

		void Item_Moved(Item item, ItemMoved moved)
		{
			m_vOldPos = transform.position;
			transform.position = Item.Position;
		}
		#region Transform Rotation
		void Item_LookingTo(Item item, Vector3 point)
		{
			// Height is ignored so the bullet only yaws toward the target point.
			Vector3 vDir = point - transform.position;
			vDir.y = 0;
			transform.rotation = Quaternion.LookRotation(vDir);
		}
		#endregion
	} //public class Bullet : ItemView

} // namespace LevelObjects
