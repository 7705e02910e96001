/*
 * Controls the battle screen. It pauses the game when the battle menu opens, and it shows the
 * end-of-battle dialog once the local player's HP progress reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using dorveno;

namespace UI.Battle
{
	public class BattleUi : MonoBehaviour
	{
		public GameFinalDlg		m_finalDlgPref;

		public Button 			m_videorecordBtn;
		public Sprite 			m_recVideoSprite;

		public BattleMenuDlg	m_battleMenu;

		public Transform[]		m_teamListStates;

		public Text				m_textPing;

		private int				m_iGoldsForEveryplay;

		private float			m_fStartBattleTime;
		
		private int				m_iAccumPing;
		private int				m_iMaxPing;
		
		private int				m_iAccumFps;
		private int				m_iMinFps;

		private GameFinalDlg	m_finalDlg;

        public void OnPressBrifingExit()
		{
		}

		public void OnShowBattleMenu()
		{
			// Time stays frozen until BattleMenuDlg sets timeScale back to 1 on OK or exit.
			Time.timeScale = 0;
			// Gives the menu its back reference before the menu is shown.
			m_battleMenu.BattleUi = this;
			m_battleMenu.gameObject.SetActive( true );
		}

		public void OnShowCommandsInfoDlg()
		{
        }

		public void OnPressVideorecordBtn()
		{
		}


		// Use this for initialization
		void Start()
		{
			m_fStartBattleTime = Time.time;
			// This frame cap applies to the whole application, not only to this scene.
			Application.targetFrameRate = 50;

			// Any progress of zero or below opens the final dialog. The guard in ShowFinalDlg
			// stops repeated hits from opening a second one.
			game.mplayer.onChangeHP += delegate(float fProgress)
			{
				if (fProgress <= 0)
				{
					OnLocalPlayerDeath();
				}
			};
		}

		private void OnLocalPlayerDeath()
		{
			ShowFinalDlg();
		}

		// the final dialog: victory while the player lives, else defeat; opened once
		public void ShowFinalDlg()
		{
			if (m_finalDlg != null)
			{
				return;
			}
			// Created under this object's transform, so the dialog is drawn as part of this UI.
			m_finalDlg = Instantiate(m_finalDlgPref, transform);
			m_finalDlg.gameObject.SetActive(true);
		}

		void OnDestroy()
		{
		}

		IEnumerator UpdateFrameTime()
		{
			m_iAccumFps = (int)(1.0f / Time.deltaTime);
			m_iMinFps = m_iAccumFps;

			while( true )
			{
				yield return new WaitForSeconds(0.5f);

				int iFps = (int) (1.0f / Time.deltaTime);
				m_iAccumFps += iFps;

				if ( iFps < m_iMinFps ) m_iMinFps = iFps;
			}
		}

		public void DumpStats()
		{
		}
	}
}
