/*
 * Applies and persists the options dialog's settings (render quality, sound, extra environment and
 * the FPS toggle) and switches to a controls sub-dialog. Start puts saved values into the
 * dropdowns and runs each handler so engine state matches saved data. Apply reads the dropdowns,
 * runs the same handlers and closes the dialog; Cancel only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class OptionsDlg : MonoBehaviour
	{	
		public Dropdown m_renderQualityList;
		public Dropdown m_regionList;
		public Dropdown m_soundList;
		public Dropdown m_enviromentList;
		public Transform m_controlsDlg;
		public Transform m_optionsDlg;
		public Toggle m_showFps;

		/// <summary>
		/// Read lazily from saved data, where item 0 means on. The setter raises
		/// onAdditionalEnviromentChanged when no value is cached yet or when the value changes. A
		/// getter read before the first set caches a value, so that set fires only if it differs.
		/// </summary>
		public static bool AdditionalEnviromentIsOn
		{
			get
			{
				if (!s_additionalEnviromentIsOn.HasValue)
				{
					s_additionalEnviromentIsOn = dorveno.wboglobal.GData.m_AdditionalEnv == 0;
				}
				return s_additionalEnviromentIsOn.Value;
			}
			private set
			{
				if (!s_additionalEnviromentIsOn.HasValue)
				{
					FireOnAdditionalEnviromentChanged(value);
				}
				if (s_additionalEnviromentIsOn.HasValue && s_additionalEnviromentIsOn.Value != value)
				{
					FireOnAdditionalEnviromentChanged(value);
				}
				s_additionalEnviromentIsOn = value;
			}
		}
		static bool? s_additionalEnviromentIsOn;

		public static System.Action<bool> onAdditionalEnviromentChanged;
		static void FireOnAdditionalEnviromentChanged(bool value)
		{
			if (onAdditionalEnviromentChanged != null)
			{
				onAdditionalEnviromentChanged(value);
			}
		}

		public void OnPressApply()
		{
			// The FPS toggle goes to PlayerPrefs, while the other settings go through player data.
			PlayerPrefs.SetInt("show_fps", m_showFps.isOn ? 1 : 0);

			OnSelectRegion(m_regionList.value);
			OnSelectRenderQuality(m_renderQualityList.value);
			OnSelectAdditionalEnviroment(m_enviromentList.value);
			OnSelectSound(m_soundList.value);
			gameObject.SetActive(false);
		}

		public void OnPressCancel()
		{
			gameObject.SetActive(false);
		}

		public void OnOpenControlsDlg()
		{
			m_controlsDlg.gameObject.SetActive(true);
			m_optionsDlg.gameObject.SetActive(false);
		}

		public void OnCloseControlsDlg()
		{
			m_controlsDlg.gameObject.SetActive(false);
			m_optionsDlg.gameObject.SetActive(true);
		}

		public void OnEnableDevMove()
		{
			m_regionList.interactable = true;
		}

		public void OnSelectRegion(int iItem)
		{
		}

		public void OnSelectRenderQuality(int iItem)
		{
			dorveno.wboglobal.GData.m_qualityLevel = iItem;
			dorveno.wboglobal.GData.Save();

			// iItem is stored and also used as the Unity quality level index, so dropdown order
			// must match the project's quality levels. GameCamera reacts to the same stored value.
			QualitySettings.SetQualityLevel(iItem);
		}

		public void OnSelectSound(int iItem)
		{
			dorveno.wboglobal.GData.m_sound = iItem;
			dorveno.wboglobal.GData.Save();


			// Only item 1 turns sound on; any other item mutes and pauses all audio.
			if (iItem == 1)
			{
				AudioListener.volume = 1.0f;
				AudioListener.pause = false;
			}
			else
			{
				AudioListener.volume = 0.0f;
				AudioListener.pause = true;
			}
		}

		public void OnSelectAdditionalEnviroment(int iItem)
		{
			dorveno.wboglobal.GData.m_AdditionalEnv = iItem;
			dorveno.wboglobal.GData.Save();

			AdditionalEnviromentIsOn = iItem == 0;
		}
		
		void Awake()
		{
		}
		
		void Start ()
		{
			m_controlsDlg.gameObject.SetActive(false);
			m_optionsDlg.gameObject.SetActive(true);

			int iCurrQuality = dorveno.wboglobal.GData.m_qualityLevel;
			m_renderQualityList.value =  iCurrQuality;
			OnSelectRenderQuality(iCurrQuality);

			int iSound = dorveno.wboglobal.GData.m_sound;
			m_soundList.value =  iSound;
			OnSelectSound(iSound);

			int iAddEnv = dorveno.wboglobal.GData.m_AdditionalEnv;
			m_enviromentList.value = iAddEnv;
			OnSelectAdditionalEnviroment(iAddEnv);
		}

		void Update ()
		{
		}
	}
}
