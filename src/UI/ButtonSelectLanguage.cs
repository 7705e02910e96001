/*
 * Language picker button. On enable it applies the saved language, or a default taken from the
 * device language, then shows only the view matching the active language; a click opens the
 * selection dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class ButtonSelectLanguage : MonoBehaviour 
	{
		public LanguageContentView[] 	m_arLanguages;
		public Transform 				m_selectDlg;

		void OnEnable () 
		{
			int defLang = (int)ELanguage.PL;

			// Belarusian, Russian and Ukrainian devices default to RU and all others to EN. A
			// value already stored under "language" takes precedence over this default.
			switch( Application.systemLanguage )
			{
			case SystemLanguage.Belarusian:
			case SystemLanguage.Russian:
			case SystemLanguage.Ukrainian:
				{
					defLang = (int)ELanguage.RU;
					break;
				}
				default:
				{
					defLang = (int)ELanguage.EN;
					break;
				}
			}

			OnSelectLanguage( PlayerPrefs.GetInt("language", defLang ) );
			// Added here and removed in OnDisable, so each enable cycle holds exactly one
			// listener.
			GetComponent<Button>().onClick.AddListener( OnShowDlg );
		}

		void OnChangeLanguage()
		{
			foreach( var langObj in m_arLanguages )
			{
				if ( LocalizedText.Language == langObj.m_eName )
				{
					langObj.m_view.gameObject.SetActive( true );
				}
				else
				{
					langObj.m_view.gameObject.SetActive( false );
				}
			}
		}

		void OnDisable()
		{
			GetComponent<Button>().onClick.RemoveListener( OnShowDlg );
		}

		void OnShowDlg()
		{
			m_selectDlg.gameObject.SetActive( true );
		}

		/// <summary>
		/// Takes the enum value as an int, applies it, closes the dialog and refreshes which
		/// language view is visible.
		/// </summary>
		public void OnSelectLanguage( int language )
		{
			LocalizedText.SelectLanguage( (ELanguage)language );
			m_selectDlg.gameObject.SetActive( false );

			OnChangeLanguage();
		}
	}
}
