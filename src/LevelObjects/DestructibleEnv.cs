/*
 * Scenery props that register with a shared game pool and hide at start, then animate according to
 * their move mode each time they are enabled. Random-walk props pace around their spawn point.
 * Trees and water towers poll their own physics pose and destroy themselves with an effect once
 * knocked over or dropped. Trash sleeps until touched. Contact with a Player-tagged collider
 * destroys the prop when it has a death effect, or trash after 20 s without one. OnDestroy removes
 * it from the pool unless the game flags that pool as released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LevelObjects
{

	[RequireComponent(typeof(BoxCollider))]
	public class DestructibleEnv : MonoBehaviour
	{
		public MoveMode m_eMoveMode;
		public float m_fSpeed;
		public float m_fMoveDist;
		public Transform m_deathEffect;
        public bool m_bRest = false;

		/// <summary>
		/// Grid cell, written only through SetCellPos.
		/// </summary>
		public int CellPosX { get; private set; }
		public int CellPosY { get; private set; }

		void Start()
		{
			// Registers, then deactivates, so the prop stays hidden until enabled, which runs
			// OnEnable and starts its animation.
			dorveno.game.Instance.DestructibleEnvPool.Add(this);
			gameObject.SetActive(false);
		}

		void OnDestroy()
		{
			if (!dorveno.game.Instance.DestructibleEnvPoolObjReleased)
			{
				dorveno.game.Instance.DestructibleEnvPool.Remove(this);
			}
		}

		public void SetCellPos(int x, int y)
		{
			CellPosX = x;
			CellPosY = y;
		}

		/// <summary>
		/// Runs on every activation, so the mode's coroutine restarts each time the prop is
		/// re-enabled.
		/// </summary>
		void OnEnable()
		{

			if (m_bRest)
			{
				GetComponent<Rigidbody>().Sleep();
            }

			if (m_eMoveMode == MoveMode.RANDOM_WALK)
			{
				StartCoroutine(AnimateRandomWalk());
			}

			if (m_eMoveMode == MoveMode.TREE)
			{
				StartCoroutine(AnimateRandomTree());
			}
			if (m_eMoveMode == MoveMode.TRASH)
			{
				GetComponent<Rigidbody>().Sleep();
			}

			if (m_eMoveMode == MoveMode.WATER_TOWER)
			{
				StartCoroutine(AnimateWaterTower());
			}
		}

		IEnumerator AnimateWaterTower()
		{
			yield return null;

			while ( true )
			{
				yield return new WaitForSeconds(0.2f);
				// Checked every 0.2 s; sinking below height 4.5 spawns the effect and destroys the
				// tower.
				if (transform.position.y < 4.5f)
				{
					Factory.Instance.SpawnEffect(m_deathEffect, transform.position, transform.rotation, 8.0f);
					Destroy(gameObject);
				}
			}
		}

		IEnumerator AnimateRandomTree()
		{
			Vector3 vStartPos = transform.position;
			Vector3 vStartAngles = transform.up;
			GetComponent<Rigidbody>().Sleep();
			// Each tree polls at its own random interval between 0.3 and 0.5 s.
			float fTimeDelay = Random.Range(0.3f, 0.5f);
			yield return null;

			while (true)
			{
				yield return new WaitForSeconds(fTimeDelay);
				float fAnglDif = Vector3.Angle(vStartAngles, transform.up);
				// Knocked over means moved more than 4 units along X or Z, or tilted more than 45
				// degrees from its starting up axis.
				if (Mathf.Abs(vStartPos.x - transform.position.x) > 4.0f || Mathf.Abs(vStartPos.z - transform.position.z) > 4.0f || fAnglDif > 45f )
				{
					Factory.Instance.SpawnEffect(m_deathEffect, transform.position, transform.rotation, 5.0f);
					Destroy(gameObject);
					break;
				}
			}
		}

		IEnumerator AnimateRandomWalk()
		{
			Vector3 vStartPos = transform.position;
			Vector3 vDir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
			vDir.Normalize();
			transform.rotation = Quaternion.LookRotation(-vDir);

			float fOldDirChangeTime = Time.time;
			yield return null;

			while (true)
			{
				yield return new WaitForSeconds(0.07f);
				// Moves m_fSpeed units per 0.07 s step; speed 0.1 gives about 1.4 units per
				// second.
				transform.position += vDir * m_fSpeed;

				// Turns are considered only 0.5 s after the last one, giving a reversed prop time
				// to walk back inside its range.
				if (Time.time - fOldDirChangeTime > 0.5f)
				{
					if (Mathf.Abs(transform.position.x - vStartPos.x) > m_fMoveDist || Mathf.Abs(transform.position.z - vStartPos.z) > m_fMoveDist)
					{
						// Beyond m_fMoveDist on either axis it pauses 2, 3 or 4 whole seconds,
						// then reverses.
						yield return new WaitForSeconds(Random.Range(2, 5));
						vDir = -vDir;
						transform.rotation = Quaternion.LookRotation(-vDir);
						fOldDirChangeTime = Time.time;
					}

					// A 3 percent chance per eligible step of pausing 1 to 3 s and taking a fresh
					// random heading.
					if (Random.Range(0, 100) < 3)
					{
						yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
						vDir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
						vDir.Normalize();
						transform.rotation = Quaternion.LookRotation(-vDir);
						fOldDirChangeTime = Time.time;
					}
				}
			}
		}

		void OnTriggerEnter(Collider col)
		{
			if (col.gameObject.tag == "Player")
			{
				// Trash with an effect swaps itself for the effect, whose rigidbody is stopped;
				// without one it lingers 20 s.
				if (m_eMoveMode == MoveMode.TRASH)
				{
					if (m_deathEffect != null)
					{
						var effect = Factory.Instance.SpawnEffect(m_deathEffect, transform.position, transform.rotation, 10.0f);
						var rb = effect.GetComponent<Rigidbody>();
						rb.Sleep();
						rb.velocity = Vector3.zero;
						Destroy(gameObject);
					}
					else
					{
						Destroy(gameObject, 20.0f);
					}
				}
				else if (m_deathEffect != null)
				{
					Factory.Instance.SpawnEffect(m_deathEffect, transform.position, transform.rotation, 5.0f);
					Destroy(gameObject);
				}
			}
		}

	} // public class DestructibleEnv : MonoBehavior
}
