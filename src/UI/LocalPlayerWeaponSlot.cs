/*
 * Drives one weapon slot of the local player's HUD, chosen by m_type. FixedUpdate polls the
 * current, alternative or special weapon every physics step to show its icon, remaining bullets
 * and cooldown. The slot's icon and counter are hidden when the player has no such weapon.
 * OnActivate fires the alternative or special attack.
 */
using UnityEngine;
using UnityEngine.UI;
using dorveno;

namespace UI
{
	public class LocalPlayerWeaponSlot : MonoBehaviour
	{

		public Text m_bulletsCount;
		public Image m_icon;
		public Image m_cooldown;
		public EWeaponType m_type;

		void Start ()
		{
		}

		/// <summary>
		/// A DEFAULT slot does nothing here, and nothing happens while there is no local player.
		/// </summary>
		public void OnActivate()
		{
			if (game.mplayer != null)
			{
				if (m_type == EWeaponType.ALT)
				{
					game.mplayer.TryAltAttack();
				}
				else if (m_type == EWeaponType.SPEC)
				{
					game.mplayer.TrySpecAttack();
				}
			}
		}

		void FixedUpdate ()
		{
			if (m_type == EWeaponType.DEFAULT)
			{
				if (game.mplayer != null)
				{
					tankobject player = game.mplayer;
					// A weapon with MaxBulletsCount of zero or less shows an empty counter instead
					// of a number.
					if (player.CurrWeapon.MaxBulletsCount > 0)
					{
						m_bulletsCount.text = player.CurrWeapon.CurrBulletsCount.ToString();
					}
					else
					{
						m_bulletsCount.text = string.Empty;
					}
					
					m_icon.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(player.CurrWeapon.Id);
					// Fill shows the remaining share of the cooldown: progress 0.25 gives a fill
					// of 0.75, and progress 1 gives 0.
					m_cooldown.fillAmount = 1.0f - player.CurrWeapon.CooldownProgress;
				}
			}
			else if (m_type == EWeaponType.ALT)
			{
				if (game.mplayer != null)
				{
					tankobject player = game.mplayer;
					if (player.AltWeapon == null)
					{
						m_icon.gameObject.SetActive (false);
						m_bulletsCount.gameObject.SetActive (false);
						return;
					}
					if (player.AltWeapon.MaxBulletsCount > 0)
					{
						m_bulletsCount.text = player.AltWeapon.CurrBulletsCount.ToString();
					}
					else
					{
						m_bulletsCount.text = string.Empty;
					}
					m_icon.gameObject.SetActive (true);
					m_bulletsCount.gameObject.SetActive (true);
					m_icon.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(player.AltWeapon.Id);
					m_cooldown.fillAmount = 1.0f - player.AltWeapon.CooldownProgress;
				}
			}
			else if (m_type == EWeaponType.SPEC)
			{
				if (game.mplayer != null)
				{
					tankobject player = game.mplayer;
					if (player.SpecWeapon == null)
					{
						m_icon.gameObject.SetActive (false);
						m_bulletsCount.gameObject.SetActive (false);
						// The special slot also hides its Activate child, so there is nothing to
						// press without a special weapon.
						transform.FindChild("Activate").gameObject.SetActive (false);
						return;
					}
					if (player.SpecWeapon.MaxBulletsCount > 0)
					{
						m_bulletsCount.text = player.SpecWeapon.CurrBulletsCount.ToString();
					}
					else
					{
						m_bulletsCount.text = string.Empty;
					}

					m_icon.gameObject.SetActive (true);
					m_bulletsCount.gameObject.SetActive (true);
					transform.FindChild("Activate").gameObject.SetActive (true);
					m_icon.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(player.SpecWeapon.Id);
					m_cooldown.fillAmount = 1.0f - player.SpecWeapon.CooldownProgress;
				}
			}
		}
	}
}
