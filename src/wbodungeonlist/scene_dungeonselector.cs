/*
 * Runs the dungeon selection screen the same way the tank selector does. FixedUpdate brings the
 * selector back after the options dialog has deactivated itself. When the selected dungeon id
 * changes, it shows Start for an owned dungeon, or Buy with the price and currency icon. Back and
 * Start both save global data before loading another scene.
 */
using UnityEngine;
using UnityEngine.UI;
using dorveno;
using UI;

namespace wbodungeonlist
{
public class scene_dungeonselector : MonoBehaviour
{
	public Transform selectorui;
	public Transform optionsDlg;
	public Transform buymoneyDlg;

	public Transform btnNotRedy;
	public Transform btnRedy;
	public Transform btnStart;
	public Transform btnBuy;

	public Transform iconCoin;
	public Transform iconCube;

	private bool optionsDlgActive = false;
	/// <summary>
	/// -1 forces the first FixedUpdate to fill in the buttons.
	/// </summary>
	private int lastid = -1;
	
	void Awake()
	{
	}

	void Start()
	{
		lastid = -1;
	}

	public void showbtnBattle()
	{
		btnNotRedy.gameObject.SetActive(false);
		btnRedy.gameObject.SetActive(false);
		btnStart.gameObject.SetActive(true);
		btnBuy.gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
		if (optionsDlgActive)
		{
			if (!optionsDlg.gameObject.activeSelf)
			{
				selectorui.gameObject.SetActive(true);
				optionsDlgActive = false;
			}
		}

		if (wboglobal.GData.selectedDungeonDBID != lastid)
		{
			lastid = wboglobal.GData.selectedDungeonDBID;

			if (wboglobal.GData.IsPlayerHaveDungeon())
			{
				btnNotRedy.gameObject.SetActive(false);
				btnRedy.gameObject.SetActive(false);
				btnStart.gameObject.SetActive(true);
				btnBuy.gameObject.SetActive(false);
			}
			else
			{
				btnNotRedy.gameObject.SetActive(false);
				btnRedy.gameObject.SetActive(false);
				btnStart.gameObject.SetActive(false);
				btnBuy.gameObject.SetActive(true);

				wboglobal.Price price = wboglobal.GData.GetDungeonPrice();

				if (price.type == wboglobal.ptype.GOLDCUBE)
				{
					iconCoin.gameObject.SetActive(false);
					iconCube.gameObject.SetActive(true);
				}
				else
				{
					iconCoin.gameObject.SetActive(true);
					iconCube.gameObject.SetActive(false);
				}

				btnBuy.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = price.count.ToString();
			}
		}
	}

	public void OnShowOptionsDlg()
	{
		optionsDlg.gameObject.SetActive(true);
		selectorui.gameObject.SetActive(false);
		optionsDlgActive = true;
	}

	public void OnPressShowBuyGoldCubesDlg()
	{
		ShowBuyDlg(false);
	}

	public void OnPressShowBuySilverCoinsDlg()
	{
		ShowBuyDlg(true);
	}

	/// <summary>
	/// Unlike on the tank screen, the buy dialog opens over the selector without hiding it and
	/// attaches no exit handler; true leads to OnPressBuyGold.
	/// </summary>
	void ShowBuyDlg(bool coins)
	{
		buymoneyDlg.gameObject.SetActive(true);

		if (coins)
		{
			buymoneyDlg.GetComponent<BuyCoinsDlg>().OnPressBuyGold();
		}
		else
		{
			buymoneyDlg.GetComponent<BuyCoinsDlg>().OnPressBuyMoney();
		}
	}

	

	public void OnPressBack()
	{
		wboglobal.GData.Save();
		UnityEngine.SceneManagement.SceneManager.LoadScene("selectcharacter");
	}

	public void OnPressStart()
	{
		wboglobal.GData.Save();
		// The id is padded to two digits, so dungeon id 3 loads "dungeon03" and 12 loads
		// "dungeon12".
		UnityEngine.SceneManagement.SceneManager.LoadScene("dungeon" + wboglobal.GData.selectedDungeonDBID.ToString("00"));
	}
}
}
