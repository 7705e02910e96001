/*
 * Reuses prefab instances instead of creating new ones. Objects are grouped in per-prefab lists
 * keyed by prefab name. A request returns the first entry not marked Used, and the list grows by
 * one inactive copy when all entries are in use. Prefabs can also be looked up by Resources path
 * and are cached after the first successful load. Cleanup destroys every pooled object and leaves
 * both dictionaries null, so it must be the last call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Utils
{
	public class ObjectsPool
	{
		protected Transform 							m_parentForAll;

		protected Dictionary<string, ObjectInPool> 			m_arPrefabs;
		/// <summary>
		/// Keyed by prefab name, so two distinct prefabs with the same name share one list.
		/// </summary>
		protected Dictionary<string, List<ObjectInPool>> 	m_arPool;

		/// <summary>
		/// Within this class it is changed only by OnUsed and OnNotUsed; ObjectsUsed exposes it.
		/// </summary>
		protected int 										m_iObjectsUsed;

		public ObjectsPool( Transform parentForAll )
		{
			m_parentForAll = parentForAll;
			m_arPrefabs = new Dictionary<string, ObjectInPool>();
			m_arPool = new Dictionary<string, List<ObjectInPool>>();
			m_iObjectsUsed = 0;
		}

		public int ObjectsUsed
		{
			get { return m_iObjectsUsed; }
		}

		public Dictionary<string, List<ObjectInPool>> Pool
		{
			get { return m_arPool; }
		}

		public void Cleanup()
		{
			if ( m_arPool != null )
			{
				foreach( var pair in m_arPool )
				{
					foreach( var pref in pair.Value )
					{
						if ( pref != null && pref.gameObject != null )
						{
							GameObject.Destroy( pref.gameObject );
						}
					}
				}
				m_arPool.Clear();
			}

			m_arPool = null;
			m_arPrefabs = null;
		}

		public ObjectInPool Instantiate( ObjectInPool prefab, Vector3 vPos, Quaternion qRol )
		{
			if ( prefab == null )
			{
				Debug.LogError("Instantiate: prefab = null");
				return null;
			}

			// The first request for a prefab builds its list with one copy, which this same call
			// then hands out.
			if ( !m_arPool.ContainsKey( prefab.name ) )
			{
				CreatePool( prefab );
			}

			var pool = m_arPool[ prefab.name ];

			// Linear scan of the list. For example, with three entries all Used, a fourth copy is
			// created and returned.
			var free = FindFree( pool );

			if ( free == null )
			{
				free = IncreasePool( prefab, pool );
			}

			free.transform.position = vPos;
			free.transform.rotation = qRol;

			// Marked Used here; IncreasePool always leaves new copies unused and inactive.
			free.Used = true;

			return free;
		}

		public ObjectInPool Instantiate( ObjectInPool prefab, Transform where )
		{
			return Instantiate( prefab, where.position, where.rotation );
		}

		public ObjectInPool Instantiate( string strPrefabName, Transform where )
		{
			var prefab = FindPrefab( strPrefabName );
			if ( prefab == null )
			{
				Debug.LogError("Cant find prefab:" + strPrefabName );
				return null;
			}

			return Instantiate( prefab, where );
		}

		public ObjectInPool Instantiate( string strPrefabName, Vector3 vPos, Quaternion qRol )
		{
			var prefab = FindPrefab( strPrefabName );
			if ( prefab == null )
			{
				Debug.LogError("Cant find prefab:" + strPrefabName );
				return null;
			}

			return Instantiate( prefab, vPos, qRol );
		}

		internal void OnNotUsed( ObjectInPool obj )
		{
			m_iObjectsUsed --;
		}

		internal void OnUsed( ObjectInPool obj )
		{
			m_iObjectsUsed ++;
		}

		void CreatePool( ObjectInPool prefab )
		{
			var pool = new List<ObjectInPool>();

			IncreasePool( prefab, pool );

			m_arPool.Add( prefab.name, pool );
		}

		ObjectInPool IncreasePool( ObjectInPool prefab, List<ObjectInPool> pool )
		{
			ObjectInPool created = GameObject.Instantiate( prefab );
			created.Pool = new WPtr<ObjectsPool>( this );
			created.transform.parent = m_parentForAll;
			created.Used = false;
			created.gameObject.SetActive( false );

			pool.Add( created );

			return created;
		}

		ObjectInPool FindFree( List<ObjectInPool> pool )
		{
			ObjectInPool objFree = null;

			foreach( var pref in pool )
			{
				if ( !pref.Used )
				{
					objFree = pref;
					break;
				}
			}

			return objFree;
		}

		ObjectInPool FindPrefab( string strPrefabName )
		{
			if ( m_arPrefabs.ContainsKey( strPrefabName ) )
			{
				return m_arPrefabs[strPrefabName];
			}

			// Failed loads are not cached, so a missing name is searched in Resources again on
			// every call.
			var prefab = Resources.Load<ObjectInPool>( strPrefabName );
			if ( prefab == null )
			{
				Debug.Log("Cant find prefab '"+strPrefabName+"'");
				return null;
			}

			m_arPrefabs.Add( strPrefabName, prefab );

			return prefab;
		}
	};
}
