/*
 * Drives how a tank looks. It tints the body and cannon materials through two shader colours,
 * switches the particle effects parented directly under the tank on or off, and reports whether
 * the body renderer is currently seen by a camera.
 */
using UnityEngine;

using UI;
using dorveno;

namespace LevelObjects
{
	public class TankView : MonoBehaviour
	{
		public Transform 	m_cannon;
		public Transform 	m_body;
		public Renderer 	m_bodyRenderer;
		public Transform 	m_bulletSpawn;
		public AudioClip	m_audioMove;
		public Transform 	m_addBulletEffect;

		public Color 		m_primaryColor = Color.white;
		public Color 		m_secondaryColor = Color.white;

		private Renderer 	m_viewRenderer;

		/// <summary>
		/// Stays false until Start has cached the body renderer, so a read made before Start gets
		/// false rather than an error.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				if ( m_viewRenderer == null ) return false;
				return m_viewRenderer.isVisible;
			}
		}

		void Start ()
		{
			m_viewRenderer = m_body.GetComponent<Renderer>();
		}

		public void SetColors( Color primary, Color secondary )
		{
			m_primaryColor = primary;
			m_secondaryColor = secondary;

			// Reading Renderer.material makes a per-renderer copy of the material, so each tank
			// gets its own tint and the shared asset is left unchanged.
			m_body.GetComponent<MeshRenderer>().material.SetColor("_PrimaryColor", m_primaryColor );
			m_body.GetComponent<MeshRenderer>().material.SetColor("_SecondaryColor", m_secondaryColor );

			m_cannon.GetComponent<MeshRenderer>().material.SetColor("_PrimaryColor", m_primaryColor );
			m_cannon.GetComponent<MeshRenderer>().material.SetColor("_SecondaryColor", m_secondaryColor );
		}

		public void EnableParticles( bool bEnable )
		{
			// Only direct children are checked; particle systems nested deeper are not touched.
			for( int i = 0; i < this.transform.childCount; i ++ )
			{
				ParticleSystem ps = this.transform.GetChild(i).GetComponent<ParticleSystem>();
				if ( ps != null )
				{
					ps.gameObject.SetActive( bEnable );
				}
			}
		}
	}
}
