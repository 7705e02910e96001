// Stand-in for Unity's UnityEngine.UI components (and UnityEngine.Canvas).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		// Kept in 0..1.
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01( value ); }
		}
	}

	public class Text : MaskableGraphic
	{
		string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}
	}

	// Base of the controls: interactable state and the pointer handlers (overridable, doing nothing here:
	// the transitions they would show are not drawn).
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap,
			Animation,
		}

		bool m_Interactable = true;
		Transition m_Transition = Transition.ColorTint;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}

		public virtual void OnPointerDown( PointerEventData eventData ) { }
		public virtual void OnPointerUp( PointerEventData eventData ) { }
		public virtual void OnPointerEnter( PointerEventData eventData ) { }
		public virtual void OnPointerExit( PointerEventData eventData ) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		// A click: onClick runs when the button is active, enabled and interactable.
		public virtual void OnPointerClick( PointerEventData eventData )
		{
			// eventData is ignored, so a click with any pointer button invokes onClick. Unity's
			// Button reacts only to the left button.
			if ( IsActive() && IsInteractable() )
			{
				m_OnClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool m_IsOn;

		ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		// Setting a new state tells onValueChanged.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if ( m_IsOn == value )
				{
					return;
				}
				m_IsOn = value;
				m_OnValueChanged.Invoke( m_IsOn );
			}
		}

		// A click flips the state when the toggle is active, enabled and interactable.
		public virtual void OnPointerClick( PointerEventData eventData )
		{
			// eventData is ignored, so any pointer button flips the state. Unity's Toggle reacts
			// only to the left button.
			if ( IsActive() && IsInteractable() )
			{
				isOn = !isOn;
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData()
			{
			}

			public OptionData( string text )
			{
				this.text = text;
			}

			public string text { get; set; }
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		Text m_CaptionText;
		int m_Value;
		List<OptionData> m_Options = new List<OptionData>();
		DropdownEvent m_OnValueChanged = new DropdownEvent();

		public Text captionText
		{
			get { return m_CaptionText; }
			set { m_CaptionText = value; RefreshShownValue(); }
		}

		public List<OptionData> options
		{
			get { return m_Options; }
			set { m_Options = value; RefreshShownValue(); }
		}

		public DropdownEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		// Clamped to the options; a new value is shown in captionText and told to onValueChanged.
		// Ignored when it is the current value or when there are no options.
		public int value
		{
			get { return m_Value; }
			set
			{
				if ( value == m_Value || m_Options.Count == 0 )
				{
					return;
				}
				m_Value = Mathf.Clamp( value, 0, m_Options.Count - 1 );
				RefreshShownValue();
				m_OnValueChanged.Invoke( m_Value );
			}
		}

		public void RefreshShownValue()
		{
			if ( m_CaptionText == null )
			{
				return;
			}
			OptionData data = m_Options.Count > 0 ? m_Options[Mathf.Clamp( m_Value, 0, m_Options.Count - 1 )] : null;
			m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
		}
	}

	// Horizontal scrolling: the content's anchoredPosition.x is -position * (content width - view width),
	// the view being the viewport, or the scroll view's own RectTransform when there is none.
	public class ScrollRect : UIBehaviour
	{
		RectTransform m_Content;
		RectTransform m_Viewport;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public RectTransform viewport
		{
			get { return m_Viewport; }
			set { m_Viewport = value; }
		}

		float ViewWidth
		{
			get
			{
				RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
				return view != null ? view.rect.width : 0f;
			}
		}

		public float horizontalNormalizedPosition
		{
			get
			{
				if ( m_Content == null )
				{
					return 0f;
				}
				float hidden = m_Content.rect.width - ViewWidth;
				float x = m_Content.anchoredPosition.x;
				if ( hidden <= 0f )
				{
					return x < 0f ? 1f : 0f;
				}
				return -x / hidden;
			}
			set
			{
				if ( m_Content == null )
				{
					return;
				}
				float hidden = m_Content.rect.width - ViewWidth;
				m_Content.anchoredPosition = new Vector2( -value * hidden, m_Content.anchoredPosition.y );
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	/// <summary>
	/// Cell size and spacing are only stored in this stub, and no child is moved or sized. Unity's
	/// GridLayoutGroup lays its children out in cells.
	/// </summary>
	public class GridLayoutGroup : LayoutGroup
	{
		Vector2 m_CellSize = new Vector2( 100f, 100f );
		Vector2 m_Spacing = Vector2.zero;

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}
	}

	public class CanvasScaler : UIBehaviour
	{
	}
}
