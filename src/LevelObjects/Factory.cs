/*
 * Holds the scene's prefabs and hands out copies of them: pooled objects by Resources name through
 * an ObjectsPool rooted at this transform, bullets by the name in their static bullet record,
 * timed one-off effects, and tank views by vehicle id. Awake publishes the component as Instance,
 * creates the pool and indexes m_arTankPrefabs into m_tanks. InstanceObject, InstanceBullet and
 * InstanceTankView read that pool and index, so they rely on Awake having run. Weapon sprites are
 * searched in m_arWeaponSprites on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils;

namespace LevelObjects
{
	// the scene's prefabs and the pool of pooled objects
	public class Factory : MonoBehaviour
	{
		[System.Serializable]
		public class TankPrefab
		{
			public int m_iVehicleId;
			public TankView m_view;
		}

		[System.Serializable]
		public class WeaponSprite
		{
			public int m_iWeaponId;
			public Sprite m_sprite;
		}

		public static Factory Instance { get; private set; }

		public TankPrefab[] m_arTankPrefabs;
		public WeaponSprite[] m_arWeaponSprites;
		public Transform firedownexplosion;

		// TankView prefab by vehicle id
		public Dictionary<int, TankView> m_tanks = new Dictionary<int, TankView>();

		private ObjectsPool m_pool;

		void Awake()
		{
			Instance = this;
			m_pool = new ObjectsPool(transform);
			m_tanks.Clear();
			if (m_arTankPrefabs != null)
			{
				foreach (TankPrefab tp in m_arTankPrefabs)
				{
					// A repeated vehicle id keeps the view of its last entry.
					m_tanks[tp.m_iVehicleId] = tp.m_view;
				}
			}
		}

		public Sprite GetWeaponSprite(int iWeaponId)
		{
			if (m_arWeaponSprites != null)
			{
				foreach (WeaponSprite ws in m_arWeaponSprites)
				{
					if (ws.m_iWeaponId == iWeaponId)
					{
						// The first entry with a matching id wins; no match returns null.
						return ws.m_sprite;
					}
				}
			}
			return null;
		}

		// a pooled object from the Resources prefab of that name
		public Transform InstanceObject(string strName, Vector3 vPos)
		{
			return InstanceObject(strName, vPos, Quaternion.identity);
		}

		public Transform InstanceObject(string strName, Vector3 vPos, Quaternion qRot)
		{
			ObjectInPool obj = m_pool.Instantiate(strName, vPos, qRot);
			// Null when the pool hands out nothing for that name.
			return obj != null ? obj.transform : null;
		}

		// a pooled bullet from the prefab named as its bullet record
		public ObjectInPool InstanceBullet(int iBulletId, Vector3 vPos)
		{
			StaticData.bullet record;
			// An unknown id logs an error and returns null instead of throwing.
			if (!StaticDb.Instance.bullet.TryGetValue(iBulletId, out record))
			{
				Debug.LogError("No bullet record " + iBulletId);
				return null;
			}
			return m_pool.Instantiate(record.name.Value, vPos, Quaternion.identity);
		}

		// a copy of prefab that goes away after fLifetime seconds
		public Transform SpawnEffect(Transform prefab, Vector3 vPos, Quaternion qRot, float fLifetime)
		{
			if (prefab == null)
			{
				return null;
			}
			Transform effect = Instantiate(prefab, vPos, qRot);
			// Destroy runs after fLifetime seconds, so an effect with fLifetime 3 lives three
			// seconds.
			Destroy(effect.gameObject, fLifetime);
			return effect;
		}

		public TankView InstanceTankView(int iVehicleId, Transform parent)
		{
			// The dictionary indexer throws for a vehicle id that has no prefab; the copy then
			// sits at its parent's origin with identity rotation.
			TankView view = Instantiate(m_tanks[iVehicleId]);
			view.transform.SetParent(parent, false);
			view.transform.localPosition = Vector3.zero;
			view.transform.localRotation = Quaternion.identity;
			return view;
		}
	}
}
