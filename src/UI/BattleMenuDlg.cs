/*
 * Runs the in-battle pause menu. OK resumes play, and exit may show an advert before returning to
 * the character selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using UnityEngine.Advertisements;

using dorveno;
using UI.Battle;

namespace UI
{
	public class BattleMenuDlg : MonoBehaviour 
	{
		public Transform m_optionsDlgPref;

		public Canvas 	m_owner;

		public BattleUi BattleUi { get; set; }

		public void OnShowOptionsDlg()
		{
			m_optionsDlgPref.gameObject.SetActive( true );
		}

		public void OnPressOk()
		{
			if ( Time.timeScale != 1.0f )
			{
				Time.timeScale = 1.0f;
			}
			gameObject.SetActive( false );
		}

		public void OnPressExitGame()
		{
			// Adverts are skipped only when the stored isvip value equals this fixed number. Unity
			// Ads is tried first, and the other ad manager is the fallback when it is not ready.
			if ( PlayerPrefs.GetInt("isvip", 0 ) != 23871 )
			{
				if ( Advertisement.IsReady() )
				{
					Advertisement.Show();
				}
				else
				{
					UM_AdManager.StartInterstitialAd();
				}
			}

			// timeScale is global and survives scene loads. It must be restored before leaving, or
			// the next scene would start frozen.
			if ( Time.timeScale != 1.0f )
			{
				Time.timeScale = 1.0f;
			}

			SceneManager.LoadScene("selectcharacter");
		}
	}
}
