/*
 * Mirrors the global silver coin count into this object's Text, writing only when it differs from
 * the last shown value, which starts at -100.
 */
using UnityEngine;
using UnityEngine.UI;
using dorveno;

public class silvercoin_update : MonoBehaviour
{
	int currsilvercoin = -100;

	void Awake()
	{
	}

	void Start()
	{

	}

	

	void FixedUpdate()
	{
		if (currsilvercoin != wboglobal.GData.silvercoin)
		{
			GetComponent<UnityEngine.UI.Text>().text = wboglobal.GData.silvercoin.ToString();

			currsilvercoin = wboglobal.GData.silvercoin;
		}
	}
}
