/*
 * Routes Unity's Start, OnDestroy and OnCollisionEnter into virtual hooks for subclasses.
 * OnAttachItem runs only after Start's OnStart, whether the item was attached before or after
 * Start. DetachItem runs OnDetachItem, clears Item, then destroys the game object after
 * DestroyDelay, which ends in OnEnd.
 */
using UnityEngine;

namespace MMO.Client.Unity
{
	// the view of a server item
	public class ItemView : MonoBehaviour
	{
		public Item Item { get; private set; }

		bool m_bStarted;

		public virtual float DestroyDelay
		{
			get { return 0.0f; }
		}

		public void AttachItem( Item item )
		{
			Item = item;
			// an item attached before Start is attached once OnStart has run
			if ( m_bStarted )
			{
				OnAttachItem();
			}
		}

		public void DetachItem()
		{
			// The hook runs while Item is still set.
			OnDetachItem();
			Item = null;
			Destroy( gameObject, DestroyDelay );
		}

		void Start()
		{
			m_bStarted = true;
			OnStart();
			if ( Item != null )
			{
				OnAttachItem();
			}
		}

		void OnDestroy()
		{
			OnEnd();
		}

		void OnCollisionEnter( Collision col )
		{
			OnCollision( col );
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnEnd()
		{
		}

		protected virtual void OnAttachItem()
		{
		}

		protected virtual void OnDetachItem()
		{
		}

		protected virtual void OnCollision( Collision col )
		{
		}
	}
}
