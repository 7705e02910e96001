// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, pointer events and handlers).
namespace UnityEngine.EventSystems
{
	// Base of the UI components: the messages are protected virtuals that derived components override.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	// The enabled event system is current.
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected override void OnEnable()
		{
			current = this;
		}

		protected override void OnDisable()
		{
			if ( current == this )
			{
				current = null;
			}
		}
	}

	public class BaseEventData
	{
		public BaseEventData( EventSystem eventSystem )
		{
			this.eventSystem = eventSystem;
		}

		public EventSystem eventSystem { get; private set; }
	}

	// A pointer (mouse: pointerId -1, touch: the finger id) at a screen position.
	public class PointerEventData : BaseEventData
	{
		public PointerEventData( EventSystem eventSystem ) : base( eventSystem )
		{
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown( PointerEventData eventData ); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp( PointerEventData eventData ); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick( PointerEventData eventData ); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter( PointerEventData eventData ); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit( PointerEventData eventData ); }
}
