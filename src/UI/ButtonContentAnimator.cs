/*
 * A Button that sinks its content while held. On press, each direct child RectTransform moves 9
 * units down and a click sound plays. The children move back when the pointer leaves or is
 * released. m_bPressed tracks the held pointer and m_bInAnim tracks whether the children are
 * shifted, so each down move is paired with one up move through enter and exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UI
{
	public class ButtonContentAnimator : Button 
	{
		private bool m_bPressed = false;
		/// <summary>
		/// Set by each -9 move and cleared by each +9 move.
		/// </summary>
		private bool m_bInAnim = false;

		private AudioSource m_audio;

		protected override void Awake()
		{
			base.Awake();

			// Reuses an AudioSource already on the object or adds one. playOnAwake is turned off
			// so the sound plays only on press.
			m_audio = gameObject.GetComponent<AudioSource>();
			if ( m_audio == null )
			{
				m_audio = gameObject.AddComponent<AudioSource>(); 
			}

			m_audio.playOnAwake = false;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			m_bPressed = true;
			m_bInAnim = true;

			for( int i = 0; i < transform.childCount; i ++ )
			{
				if ( !interactable ) break;
				Transform ch = transform.GetChild(i);
				RectTransform rch = ch as RectTransform;
				// Children move only while the button is interactable and uses the sprite-swap
				// transition.
				if ( rch != null && transition == Transition.SpriteSwap )
				{
					rch.localPosition += new Vector3( 0.0f, -9.0f, 0.0f );
				}
			}

			if ( m_audio != null )
			{
				m_audio.Play();
			}

			base.OnPointerDown( eventData );
		}

		public override void OnPointerEnter(PointerEventData eventData)
		{
			// Re-entering while still held pushes the children down again. For example: press
			// (-9), drag out (+9), drag back in (-9).
			if ( m_bPressed && !m_bInAnim )
			{
				m_bInAnim = true;

				for( int i = 0; i < transform.childCount; i ++ )
				{
					if ( !interactable ) break;
					Transform ch = transform.GetChild(i);
					RectTransform rch = ch as RectTransform;
					if ( rch != null && transition == Transition.SpriteSwap )
					{
						rch.localPosition += new Vector3( 0.0f, -9.0f, 0.0f );
					}
				}
			}
			base.OnPointerEnter( eventData );
		}

		public override void OnPointerExit(PointerEventData eventData)
		{
			if ( m_bPressed && m_bInAnim )
			{
				m_bInAnim = false;

				for( int i = 0; i < transform.childCount; i ++ )
				{
					if ( !interactable ) break;
					Transform ch = transform.GetChild(i);
					RectTransform rch = ch as RectTransform;
					if ( rch != null && transition == Transition.SpriteSwap )
					{
						rch.localPosition += new Vector3( 0.0f, 9.0f, 0.0f );
					}
				}
			}
			base.OnPointerExit( eventData );
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			m_bPressed = false;

			// If the pointer was dragged out before release, the children are already restored, so
			// no second +9 move is applied.
			if ( m_bInAnim )
			{
				m_bInAnim = false;

				for( int i = 0; i < transform.childCount; i ++ )
				{
					if ( !interactable ) break;
					Transform ch = transform.GetChild(i);
					RectTransform rch = ch as RectTransform;
					if ( rch != null && transition == Transition.SpriteSwap )
					{
						rch.localPosition += new Vector3( 0.0f, 9.0f, 0.0f );
					}
				}
			}
			base.OnPointerUp( eventData );
		}
	}
}
