/*
 * Runs the tank selection screen: buttons open dialogs and hide the selector and header panels,
 * and the matching close handlers restore them. FixedUpdate polls global data and brings the
 * selector back once the options or our-games dialog has deactivated itself. When the selected
 * tank id changes, it shows Start for an owned tank, or Buy with the price and currency icon. On
 * the very first entry, Start shows the starter kit dialog, stamps the entry time and saves.
 * Pressing Start saves and loads the dungeon selection scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using dorveno;
using UI;

namespace solveria
{
public class scene_tankselector : MonoBehaviour
{
	public Transform selectorui;
	public Transform headerui;
	public Transform optionsDlg;
	public Transform buymoneyDlg;
	public Transform buytankDlg;
	public Transform buystarterkitDlg;
	public Transform freemoneyDlg;

	public Transform btnNotRedy;
	public Transform btnRedy;
	public Transform btnStart;
	public Transform btnBuy;

	public Transform iconCoin;
	public Transform iconCube;

	public Transform ourgamesDlg;
	public Transform cannotwin;

	/// <summary>
	/// Set when the options or our-games dialog opens, so FixedUpdate can notice the dialog closing
	/// itself and bring the selector back.
	/// </summary>
	private bool optionsDlgActive = false;
	private bool ourgamesDlgActive = false;
	/// <summary>
	/// -1 matches no id, so the first FixedUpdate always refreshes the buttons.
	/// </summary>
	private int lastid = -1;
	
	void Awake()
	{
	}

	void Start()
	{
		lastid = -1;

		if (wboglobal.GData.isafirstenter)
		{
			// The flag is cleared and saved at once, so the starter kit offer appears only on the
			// first entry.
			wboglobal.GData.isafirstenter = false;
			wboglobal.GData.firstentertime = System.DateTime.Now;

			OnShowBuyStsrterKITDlg();

			wboglobal.GData.Save();
		}

		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		UM_AdManager.Init();
	}

	public void showbtnBattle()
	{
		btnNotRedy.gameObject.SetActive(false);
		btnRedy.gameObject.SetActive(false);
		btnStart.gameObject.SetActive(true);
		btnBuy.gameObject.SetActive(false);
	}
	
	public void OnPress_PlayOnline()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelsara.warboxes");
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

		if (ourgamesDlgActive)
		{
			if (!ourgamesDlg.gameObject.activeSelf)
			{
				selectorui.gameObject.SetActive(true);
				ourgamesDlgActive = false;
			}
		}

		// The button set is rebuilt only when the selected tank id changes, not on every step.
		if (wboglobal.GData.selectedDBID != lastid)
		{
			lastid = wboglobal.GData.selectedDBID;
			
			if (wboglobal.GData.IsPlayerHaveTank())
			{
				btnNotRedy.gameObject.SetActive(false);
				btnRedy.gameObject.SetActive(false);
				btnStart.gameObject.SetActive(true);
				btnBuy.gameObject.SetActive(false);

				cannotwin.gameObject.SetActive(false);
			}
			else
			{
				btnNotRedy.gameObject.SetActive(false);
				btnRedy.gameObject.SetActive(false);
				btnStart.gameObject.SetActive(false);
				btnBuy.gameObject.SetActive(true);

				wboglobal.Price price = wboglobal.GData.GetTankPrice();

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

				// The price is written into the button's child named Text.
				btnBuy.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = price.count.ToString();


				// A can_random_buy of zero or less shows the cannotwin marker for a tank the
				// player does not own.
				if (StaticDb.Instance.vehicle[lastid].can_random_buy.Value <= 0)
				{
					cannotwin.gameObject.SetActive(true);
				}
				else
				{
					cannotwin.gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnShowOptionsDlg()
	{
		optionsDlg.gameObject.SetActive(true);
		selectorui.gameObject.SetActive(false);
		optionsDlgActive = true;
	}

	public void OnShowOurgamesDlg()
	{
		ourgamesDlg.gameObject.SetActive(true);
		selectorui.gameObject.SetActive(false);
		ourgamesDlgActive = true;
	}

	public void OnCloseOurgamesDlg()
	{
		ourgamesDlg.gameObject.SetActive(false);
		selectorui.gameObject.SetActive(true);
		ourgamesDlgActive = false;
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
	/// The silver coin button passes true, which calls OnPressBuyGold; false calls OnPressBuyMoney.
	/// </summary>
	void ShowBuyDlg(bool coins)
	{
		selectorui.gameObject.SetActive(false);
		headerui.gameObject.SetActive(false);
		buymoneyDlg.gameObject.SetActive(true);
		
		if (coins)
		{
			buymoneyDlg.GetComponent<BuyCoinsDlg>().OnPressBuyGold();
		}
		else
		{
			buymoneyDlg.GetComponent<BuyCoinsDlg>().OnPressBuyMoney();
		}

		// The handler added here is removed in CloseBuyDlg, so each opening attaches it only once.
		buymoneyDlg.GetComponent<BuyCoinsDlg>().onExit += CloseBuyDlg;
	}

	public void CloseBuyDlg()
	{
		selectorui.gameObject.SetActive(true);
		headerui.gameObject.SetActive(true);
		buymoneyDlg.gameObject.SetActive(false);

		buymoneyDlg.GetComponent<BuyCoinsDlg>().onExit -= CloseBuyDlg;
	}

	public void OnShowBuyTankDlg()
	{
		buytankDlg.gameObject.SetActive(true);
		selectorui.gameObject.SetActive(false);
		headerui.gameObject.SetActive(false);
	}

	public void OnCloseBuyTankDlg()
	{
		// Closing the buy dialog this way resets achievedTankDBID to -1;
		// OnCloseBuyTankWithSelectDlg leaves it unchanged.
		wboglobal.GData.achievedTankDBID = -1;
		selectorui.gameObject.SetActive(true);
		headerui.gameObject.SetActive(true);
		buytankDlg.gameObject.SetActive(false);
	}

	public void OnShowBuyStsrterKITDlg()
	{
		buystarterkitDlg.gameObject.SetActive(true);
	}

	public void OnCloseBuyStsrterKITDlg()
	{
		buystarterkitDlg.gameObject.SetActive(false);
		selectorui.gameObject.SetActive(true);
		headerui.gameObject.SetActive(true);
	}

	public void OnShowFreeMoneyDlg()
	{
		freemoneyDlg.gameObject.SetActive(true);
		selectorui.gameObject.SetActive(false);
		headerui.gameObject.SetActive(false);
	}

	public void OnCloseFreeMoneyDlg()
	{
		freemoneyDlg.gameObject.SetActive(false);
		selectorui.gameObject.SetActive(true);
		headerui.gameObject.SetActive(true);
	}
	
	public void OnRefreshBuyTankDlg()
	{
		// Deactivating and then reactivating the dialog re-runs its OnDisable and OnEnable
		// callbacks, which refreshes its contents.
		buytankDlg.gameObject.SetActive(false);
		buytankDlg.gameObject.SetActive(true);
	}

	public void OnCloseBuyTankWithSelectDlg()
	{
		selectorui.gameObject.SetActive(true);
		headerui.gameObject.SetActive(true);
		buytankDlg.gameObject.SetActive(false);
	}


	public void OnPressStart()
	{
		// Saving first keeps the selection when the scene is replaced.
		wboglobal.GData.Save();
		UnityEngine.SceneManagement.SceneManager.LoadScene("selectdungeon");
	}

	public void OnPressOpenFb()
	{
		Application.OpenURL("https://www.facebook.com/warboxes/");
	}

	public void OnPressOpenWBOnlinePage()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelsara.warboxes");
	}

	public void OnPressOpenWBDefendPage()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelsara.warboxesdefend");
	}
}
}
