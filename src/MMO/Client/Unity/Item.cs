/*
 * Holds an item's client-side position and y rotation; each setter stores the value, then raises
 * Moved or LookingTo when subscribed.
 */
using System;
using UnityEngine;

namespace MMO.Client.Unity
{
	// a server item as the client sees it
	public class Item
	{
		Vector3 m_vPosition;
		float m_fRotation;

		public event Action<Item, ItemMoved> Moved;
		public event Action<Item, Vector3> LookingTo;

		public Vector3 Position
		{
			get { return m_vPosition; }
			set
			{
				m_vPosition = value;
				if ( Moved != null )
				{
					// Only x and z pass into ItemMoved; y is dropped.
					Moved( this, new ItemMoved( 0, string.Empty, value.x, value.z, 0, 0, true ) );
				}
			}
		}

		// radians around y
		public float Rotation
		{
			get { return m_fRotation; }
			set
			{
				m_fRotation = value;
				if ( LookingTo != null )
				{
					// Rotation 0 gives a point one unit along +z, and π/2 one unit along +x.
					LookingTo( this, m_vPosition + new Vector3( Mathf.Sin( value ), 0, Mathf.Cos( value ) ) );
				}
			}
		}
	}
}
