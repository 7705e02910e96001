using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using dorveno;

namespace UI
{
	namespace Battle
	{
		/// <summary>
		/// Holds references to one row's text fields and has no behaviour of its own.
		/// </summary>
		public class TeamListElement : MonoBehaviour 
		{
			public Text	m_name;
			public Text	m_kills;
			public Text m_death;
			public Text m_golds;
			public Text m_money;
			public Text m_xp;
			public Transform m_selected;

			// Use this for initialization
			void Start ()
			{
			}

			// Update is called once per frame
			void Update () 
			{
				
			}
		}
	}
}
