/*
 * Registers its object as a minimap marker with game.miniMap: added one frame after enable, hidden
 * on disable and removed on destroy. With m_updatePos set, the marker is repositioned every frame.
 * The type picks the marker prefab, the color tints it, and m_iLayerId, 0 to 3, picks the layer.
 */
using UnityEngine;
using System.Collections;
using dorveno;

namespace UI
{
	namespace MiniMap
	{
		public class SimpleElement : MonoBehaviour
		{
			public ETileType m_eType;
			public Color m_color;
			[Range(0, 3)]
			public int m_iLayerId;
			public bool m_updatePos;

			void OnEnable()
			{
				StartCoroutine(OnEnableDelay());
				if (m_updatePos)
				{
					StartCoroutine(OnUpdateDelay());
				}
			}

			void OnDisable()
			{
				if (game.miniMap != null)
				{
					game.miniMap.OnDisableTile(this);
				}
					
				// Stopping coroutines ends the position loop, which OnEnable starts again.
				StopAllCoroutines();
			}

			void OnDestroy()
			{
				if (game.miniMap != null)
				{
					game.miniMap.OnDestroyTile(this);
				}
			}

			IEnumerator OnEnableDelay()
			{
				yield return null;
				if (game.miniMap != null)
				{
					game.miniMap.OnEnableTile(this);
				}
			}
			
			IEnumerator OnUpdateDelay()
			{
				yield return null;
				while(m_updatePos)
				{
					if (game.miniMap != null)
					{
						game.miniMap.UpdatePos(this);
					}
					yield return null;
				}
			}
		}
	}
}
