using UnityEngine;

namespace MMO.Client.Unity
{
	// the view of a server item
	public class ItemView : MonoBehaviour
	{
		public Item Item { get; private set; }

		public virtual float DestroyDelay
		{
			get { return 0.0f; }
		}

		public void AttachItem( Item item )
		{
			Item = item;
			OnAttachItem();
		}

		public void DetachItem()
		{
			OnDetachItem();
			Item = null;
			Destroy( gameObject, DestroyDelay );
		}

		void Start()
		{
			OnStart();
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
