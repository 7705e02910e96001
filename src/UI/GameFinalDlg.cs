/*
 * End-of-battle dialog. It shows the victory panel or the defeat panel depending on whether the
 * local player is destroyed. Its exit button resets time and loads the character selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

using dorveno;

namespace UI
{
	namespace Battle
	{
		public class GameFinalDlg : MonoBehaviour 
		{
			public Transform m_victory;
			public Transform m_defeat;
			public Transform m_redTeamList;
			public Transform m_blueTeamList;
			public TeamListElement m_teamListElementPref;

			public Button m_exit;

			private static int s_BattlesStartCount = 0;

			// Use this for initialization
			void Start () 
			{
				m_victory.gameObject.SetActive(!game.mplayer.IsDestroyed);
				m_defeat.gameObject.SetActive(game.mplayer.IsDestroyed);
				// The listener added here is removed in OnDestroy.
				m_exit.onClick.AddListener(OnExit);
			}

			void OnDestroy()
			{
				m_exit.onClick.RemoveAllListeners();
			}

			void OnExit()
			{
				Time.timeScale = 1.0f;
				SceneManager.LoadScene("selectcharacter");
			}

			void Update()
			{
			}
		}
	}
}
