/*
 * Shop dialog with two panels. One trades gold cubes for silver coins at fixed rates; the other
 * starts store purchases of gold packs through Utils.IAP. Store prices are filled in once IAP
 * reports it is initialised, and onExit lets the opener react when the dialog closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using dorveno;

namespace UI
{
	public class BuyCoinsDlg : MonoBehaviour 
	{
		public Text	m_smallPrice;
		public Text	m_mediumPrice;
		public Text	m_bigPrice;

		public Transform m_buyMoneyDlg;
		public Transform m_buyGoldsDlg;

		public Transform m_buyMoneyBtn;
		public Transform m_buyGoldsBtn;

		public System.Action onExit = null;

		private int m_iCount;

		public void OnPressExit()
		{
			this.gameObject.SetActive( false );
			if ( onExit != null )
				onExit();
		}

		public void OnPressBuyMoney()
		{
			// Each panel hides its own button and shows the button that switches to the other
			// panel.
			m_buyMoneyDlg.gameObject.SetActive( true );
			m_buyGoldsDlg.gameObject.SetActive( false );

			m_buyMoneyBtn.gameObject.SetActive( false );
			m_buyGoldsBtn.gameObject.SetActive( true );
		}

		public void OnPressBuyGold()
		{
			m_buyMoneyDlg.gameObject.SetActive( false );
			m_buyGoldsDlg.gameObject.SetActive( true );

			m_buyMoneyBtn.gameObject.SetActive( true );
			m_buyGoldsBtn.gameObject.SetActive( false );
		}

		public void OnPressRestoreAIP()
		{
			Utils.IAP.Instance.Restore();
		}

		public void OnPressBuyGold( int iCount )
		{
			// Each pack has a fixed cube price: 2500 coins cost 250, 7500 cost 650, and 25000 cost
			// 2000. With too few cubes, for example 600 for the 7500 pack, the purchase panel
			// opens instead.
			if ( iCount == 2500 && wboglobal.GData.goldcube < 250 ) { OnPressBuyMoney(); return; }
			if ( iCount == 7500 && wboglobal.GData.goldcube < 650 ) { OnPressBuyMoney(); return; }
			if ( iCount == 25000 && wboglobal.GData.goldcube < 2000 ) { OnPressBuyMoney(); return; }

			m_buyGoldsDlg.gameObject.SetActive( false );
			// A count that matches none of the three packs changes no balance but still closes the
			// dialog.
			switch( iCount )
			{
			case 2500:
				wboglobal.GData.AddSilverCoins( iCount );
				wboglobal.GData.AddGoldCubes( -250 );
				break;
			case 7500:
				wboglobal.GData.AddSilverCoins( iCount );
				wboglobal.GData.AddGoldCubes( -650 );
				break;
			case 25000:
				wboglobal.GData.AddSilverCoins( iCount );
				wboglobal.GData.AddGoldCubes( -2000 );
				break;
			}
			OnPressExit();
		}

		public void OnPressBuyMoney( int iCount )
		{
			// The store product is chosen by count: 1200 picks medium, 2500 picks big, and any
			// other count picks small. A count of 888 returns before buying and leaves the dialog
			// open.
			string productId = Utils.IAP.Instance.GOLDS_PACK_SMALL;

			if ( iCount == 1200 )
			{
				productId = Utils.IAP.Instance.GOLDS_PACK_MEDIUM;
			}

			if ( iCount == 2500 )
			{
				productId = Utils.IAP.Instance.GOLDS_PACK_BIG;
			}

			if ( iCount == 888 )
			{
				return;
			}

			m_iCount = iCount;

			// Buy this product 
			Utils.IAP.Instance.BuyProductID( productId );

			OnPressExit();
		}

		IEnumerator Start()
		{
			// Polls every 0.3 s until IAP is initialised, then fills the three price labels once
			// and ends.
			while( true )
			{
				if ( Utils.IAP.Instance.IsInitialized() )
				{
					m_smallPrice.text = Utils.IAP.Instance.GetPrice( Utils.IAP.Instance.GOLDS_PACK_SMALL );
					m_mediumPrice.text = Utils.IAP.Instance.GetPrice( Utils.IAP.Instance.GOLDS_PACK_MEDIUM );
					m_bigPrice.text = Utils.IAP.Instance.GetPrice( Utils.IAP.Instance.GOLDS_PACK_BIG );
					break;
				}
				yield return new WaitForSeconds(  0.3f );
			}
		}
	}
}
