/*
 * Pairs an ELanguage value with its Transform, editable in Unity's Inspector.
 */
using UnityEngine;

namespace UI
{
	[System.Serializable]
	public class LanguageContentView
	{
		public ELanguage m_eName;
		public Transform m_view;
	}
}
