/*
 * Keeps one UI marker per registered SimpleElement in a dictionary and places each marker on a
 * minimap layer by its world grid cell. Markers are created on first enable, hidden and shown
 * again on later disables and enables, and destroyed with their element. SetTeam mirrors the map
 * for team 1 and repositions every marker.
 */
using UnityEngine;
using System.Collections.Generic;


namespace UI
{
	namespace MiniMap
	{
		public class TileInfo
		{
			public RectTransform m_element;
		}

		public class View : MonoBehaviour
		{
			public RectTransform[] m_arPrefabs;
			public RectTransform[] m_layers;
			public UnityEngine.UI.CanvasScaler m_scaler;
			Dictionary<SimpleElement, TileInfo> m_arTiles = new Dictionary<SimpleElement, TileInfo>();

			public int m_iCellSize = 10;

			int m_iTeam;

			public void OnEnableTile(SimpleElement tile)
			{
				TileInfo pTileInfo;
				if (!m_arTiles.TryGetValue(tile, out pTileInfo))
				{
					TileInfo pTileInfoNew = new TileInfo();
					m_arTiles.Add(tile, pTileInfoNew);

					// The tile type's integer value indexes m_arPrefabs and the layer id indexes
					// m_layers. SetParent with false keeps the prefab's local layout, and any
					// Image color is multiplied by the tile color.
					pTileInfoNew.m_element = Instantiate<RectTransform>(m_arPrefabs[(int)tile.m_eType]);
					pTileInfoNew.m_element.SetParent(m_layers[tile.m_iLayerId], false);
					pTileInfoNew.m_element.transform.localScale = Vector3.one;
					if (pTileInfoNew.m_element.GetComponent<UnityEngine.UI.Image>() != null)
					{
						pTileInfoNew.m_element.GetComponent<UnityEngine.UI.Image>().color *= tile.m_color;
					}
					SetPos(tile, pTileInfoNew);
				}
				else
				{
					if (pTileInfo.m_element != null)
					{
						pTileInfo.m_element.gameObject.SetActive(true);
					}
				}
			}

			public void OnDisableTile(SimpleElement tile)
			{
				TileInfo pTileInfo;
				if (m_arTiles.TryGetValue(tile, out pTileInfo))
				{
					if (pTileInfo.m_element != null)
					{
						pTileInfo.m_element.gameObject.SetActive(false);
					}
				}
			}

			public void OnDestroyTile(SimpleElement tile)
			{
				TileInfo pTileInfo;
				if (m_arTiles.TryGetValue(tile, out pTileInfo))
				{
					if (pTileInfo.m_element != null)
					{
						Destroy(pTileInfo.m_element.gameObject);
					}
					m_arTiles.Remove(tile);
				}
			}
			
			public void SetTeam(int iTeam)
			{
				m_iTeam = iTeam;
				RebuildMap();
			}

			public void RebuildMap()
			{
				foreach (KeyValuePair<SimpleElement, TileInfo> kv in m_arTiles)
				{
					SetPos(kv.Key, kv.Value);
				}
			}

			public void UpdatePos(SimpleElement tile)
			{
				TileInfo pTileInfo;
				if (m_arTiles.TryGetValue(tile, out pTileInfo))
				{
					SetPos(tile, pTileInfo);
				}
			}

			void SetPos(SimpleElement tile, TileInfo tileInfo)
			{
				// World x and z are divided by the map cell size and truncated to a cell; map z
				// becomes UI x and map x becomes negative UI y. Example: cellSize 2 and position
				// (7, 0, 3) give x 3, z 1 and local position (10, -30) with m_iCellSize 10. For
				// team 1 on a 20 by 20 map, x becomes 16 and z 18, giving (180, -160).
				int x = (int)(tile.transform.position.x / dorveno.game.map.cellSize);
				int z = (int)(tile.transform.position.z / dorveno.game.map.cellSize);

				if (m_iTeam == 1)
				{
					z = dorveno.game.map.height - z - 1;
					x = dorveno.game.map.width - x - 1;
				}

				tileInfo.m_element.localPosition = new Vector3(z*m_iCellSize, -x*m_iCellSize, 0);
			}
		}
	}
}
