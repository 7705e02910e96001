/*
 * Blinks a UI Image between the sprite it had at Awake and m_animSprite, swapping every half
 * second, so one full blink lasts one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace UI
{
	public class AnimateBtn : MonoBehaviour 
	{
		public Sprite m_animSprite;
		private Sprite m_defSprite;

		void Awake()
		{
			m_defSprite = GetComponent<Image>().sprite;
		}

		void OnEnable()
		{
			StartCoroutine( StartAnimateBtn() );
		}

		IEnumerator StartAnimateBtn()
		{
			var img = this.GetComponent<Image>();
			var def = m_defSprite;
			
			while( true )
			{
				yield return new WaitForSeconds( 0.5f );
				img.sprite = m_animSprite;
				yield return new WaitForSeconds( 0.5f );
				img.sprite = def;
			}
		}
	}
}
