/*
 * Shows this panel only while the saved control scheme equals m_iId and follows later changes
 * through OnChangeControlsMode. The handler stays subscribed while the panel is inactive, until
 * the object is destroyed.
 */
using UnityEngine;
using dorveno;

namespace UI
{
	public class ControlsPanel : MonoBehaviour
	{
		public int m_iId;

		void Start ()
		{
			int iCurrId = wboglobal.GData.m_ControlId;
			gameObject.SetActive(m_iId == iCurrId);
			game.Instance.OnChangeControlsMode += OnChangeControlsMode;
		}

		void OnDestroy()
		{
			game.Instance.OnChangeControlsMode -= OnChangeControlsMode;
		}

		void OnChangeControlsMode (int iId)
		{
			print("Control ID: " + iId + " selected, my ID is: " + m_iId);
			gameObject.SetActive(m_iId == iId);
		}
	}
}
