/*
 * Translates UI texts by key through one static table shared by all instances, built from StaticDb
 * text rows for a single language. Each enabled component refreshes its Text or Dropdown on enable
 * and whenever SelectLanguage saves a choice and raises the shared callback. The table is rebuilt
 * only when the selected language differs from the loaded one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
	public enum ELanguage : int
	{
		NOT_INITED  = -1,
		RU			= 0,
		EN			= 1,
		PL			= 2,
	}

	public class LocalizedText : MonoBehaviour
	{
		static System.Action s_onLanguageChanged;

		public string m_strKey;
		List<string> m_arDDOptions;

		static Dictionary<string, string> s_arDb = new Dictionary<string, string>();
		static ELanguage s_eCurrLanguage = ELanguage.NOT_INITED;
		/// <summary>
		/// Language reports this initial value until the first refresh runs Init.
		/// </summary>
		static ELanguage s_eSelectedLanguage = ELanguage.RU; //save in prefs

		public static ELanguage Language
		{
			get{return s_eSelectedLanguage;}
		}

		public static string GetText(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return string.Empty;
			}
			// A key missing from the table throws KeyNotFoundException, while a null or empty key
			// gives an empty string.
			return s_arDb[key];
		}

		public static void SelectLanguage(ELanguage eLang)
		{
			s_eSelectedLanguage = eLang;
			PlayerPrefs.SetInt("language", (int)s_eSelectedLanguage);
			PlayerPrefs.Save();
			if (s_onLanguageChanged != null)
			{
				s_onLanguageChanged();
			}
		}

		static void Init()
		{
			if (s_eCurrLanguage != s_eSelectedLanguage)
			{
				// A saved preference wins. With none saved, English is used unless the system
				// language is Belarusian, Russian or Ukrainian, which select Russian.
				int iSavedLang = PlayerPrefs.GetInt("language", -1);
				if (iSavedLang == -1)
				{
					s_eSelectedLanguage = ELanguage.EN;
					switch(Application.systemLanguage)
					{
					case SystemLanguage.Belarusian:
					case SystemLanguage.Russian:
					case SystemLanguage.Ukrainian:
						s_eSelectedLanguage = ELanguage.RU;
						break;
					}
				}
				else
				{
					s_eSelectedLanguage = (ELanguage)iSavedLang;
				}
				
				s_eCurrLanguage = s_eSelectedLanguage;

				// Each text row adds its key with the current language's column, and
				// Dictionary.Add throws if two rows share a key.
				s_arDb.Clear();
				foreach(System.Collections.Generic.KeyValuePair<long, StaticData.text> kv in StaticDb.Instance.text)
				{
					switch(s_eCurrLanguage)
					{
						case ELanguage.RU:
						s_arDb.Add(kv.Value.key.Value, kv.Value.ru.Value);
							break;
						case ELanguage.EN:
							s_arDb.Add(kv.Value.key.Value, kv.Value.en.Value);
							break;
						case ELanguage.PL:
							s_arDb.Add(kv.Value.key.Value, kv.Value.pl.Value);
							break;
					}
				}
			}
		}
		
		void OnEnable()
		{
			// Refreshes once before subscribing, so the text is correct as soon as the component
			// is enabled.
			OnChangeLanguage();
			s_onLanguageChanged += OnChangeLanguage;
		}

		void OnChangeLanguage()
		{
			Init();
			if (GetComponent<UnityEngine.UI.Text>() != null)
			{
				GetComponent<UnityEngine.UI.Text>().text = s_arDb[m_strKey];
			}

			if (GetComponent<UnityEngine.UI.Dropdown>() != null)
			{
				// Rebuid Dropdown -> for updating text;
				UnityEngine.UI.Dropdown pDD = GetComponent<UnityEngine.UI.Dropdown>();

				// The first refresh keeps the dropdown's original option texts as keys, because
				// the options are then overwritten with translations.
				if (m_arDDOptions == null)
				{
					m_arDDOptions = new List<string>();
					foreach(UnityEngine.UI.Dropdown.OptionData pOD in pDD.options)
					{
						m_arDDOptions.Add(pOD.text);
					}
				}

				for (int i=0; i<pDD.options.Count; i++)
				{
					pDD.options[i].text = s_arDb[m_arDDOptions[i]];
				}
				// Dropdown redraws its caption only when value changes. Passing through 0 and 1
				// guarantees at least one change from any selection, and the original selection is
				// then restored.
				int iCurrSel = pDD.value;
				pDD.value = 0;
				pDD.value = 1;
				pDD.value = iCurrSel;
			}
		}

		void OnDisable()
		{
			s_onLanguageChanged -= OnChangeLanguage;
		}
	}
}
