/*
 * Stores the chosen control scheme in player data, saves it and moves the selector marker onto the
 * matching button. It then raises OnChangeControlsMode so each ControlsPanel shows only the
 * matching panel; the stored id must be a valid index into m_arButtons.
 */
using UnityEngine;

namespace UI
{
	public class ControlSelector : MonoBehaviour
	{

		public UnityEngine.UI.Button[] m_arButtons;
		public Transform m_selector;

		public void OnSelect(int iId)
		{
			dorveno.wboglobal.GData.m_ControlId = iId;
			dorveno.wboglobal.GData.Save();
			UpdateControls();
		}

		void Start ()
		{
			UpdateControls();
		}

		void UpdateControls()
		{
			int iCurrId = dorveno.wboglobal.GData.m_ControlId;
			m_selector.position = m_arButtons[iCurrId].transform.position;
			if (dorveno.game.Instance.OnChangeControlsMode != null)
			{
				dorveno.game.Instance.OnChangeControlsMode(iCurrId);
			}
		}
		
		void Update ()
		{
		
		}
	}
}
