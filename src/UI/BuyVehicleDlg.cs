/*
 * Runs a paid random-vehicle draw shown as a thimble game. OnStartBuy charges 100 silver and picks
 * a vehicle flagged both for random buy and for showing in game. It grants the vehicle, or raises
 * its upgrade level if already owned, and saves before any animation plays. MixAnimation moves the
 * state from MIXED to WAIT_SELECT, and only then does OnSelect accept a pick, revealing the
 * already chosen vehicle under the clicked thimble. OnEnable resets buttons, animator parameters
 * and spawned objects so the dialog can be reopened for another draw.
 */
using UnityEngine;
using System.Collections;

namespace UI
{
	public class BuyVehicleDlg : MonoBehaviour
	{
		public UnityEngine.UI.Button m_buyBtn;
		public Transform m_playBtn;
		public Transform exitBtn;
		public Transform refreshBtn;
		public Animator m_boxAnimator;
		public Transform[] m_pivots;
		public Transform[] m_thimble;
		public Transform m_selectionEffect;

		UnityEngine.UI.Button buyBtn;

		public enum EState
		{
			START,
			MIXED,
			MIXED_SUCCESS,
			WAIT_SELECT,
			SELECTED,
		}

		EState m_state;

		LevelObjects.TankView m_view;

		int m_vehicleId;
		Transform m_effect;

		public Transform txtUpgrade;
		bool isupgrade;

		int rndTank = -1;
		int rndDBID = -1;

		/// <summary>
		/// Does nothing when the player has fewer than 100 silver coins. OnEnable also makes the
		/// buy button non-interactable in that case.
		/// </summary>
		public void OnStartBuy()
		{
			if (!dorveno.wboglobal.GData.isEnoughSilverCoins(100))
				return;
			m_buyBtn.gameObject.SetActive(false);
			m_playBtn.gameObject.SetActive(false);
			exitBtn.gameObject.SetActive(false);
			m_state = EState.MIXED;
			// Collects the keys of vehicles whose can_random_buy and show_in_game are both above
			// zero. Random.Range with int bounds excludes the upper bound, so the index stays
			// inside the list.
			System.Collections.Generic.List<long> tankes = new System.Collections.Generic.List<long>();
			foreach (long k in StaticDb.Instance.vehicle.Keys)
			{
				if (StaticDb.Instance.vehicle[k].can_random_buy.Value > 0 &&
				    StaticDb.Instance.vehicle[k].show_in_game.Value > 0)
				{
					tankes.Add(k);
				}
			}
			rndTank = UnityEngine.Random.Range(0,tankes.Count);
			rndTank = (int)tankes[rndTank];

			while(true){
				if(StaticDb.Instance.vehicle[rndTank]!=null && StaticDb.Instance.vehicle[rndTank].can_random_buy.Value > 0 &&
				StaticDb.Instance.vehicle[rndTank].show_in_game.Value > 0)
				 break;
				rndTank = UnityEngine.Random.Range(0,tankes.Count);
				rndTank = (int)tankes[rndTank];
				print("random tank: "+rndTank);
			}
			// rndTank stays the key into StaticDb.vehicle and is later given to the factory to
			// build the model. rndDBID is the vehicle's id field, which the player data uses.
			rndDBID = StaticDb.Instance.vehicle[rndTank].id.Value;
			Debug.Log("Array ID="+rndTank + ", DBID="+rndDBID);
			// Owning the vehicle already turns the draw into a one-level upgrade, and isupgrade
			// later shows the upgrade label on reveal.
			if (dorveno.wboglobal.GData.IsPlayerHaveTank(rndDBID))
			{
				Debug.Log("Upgrade! ["+StaticDb.Instance.vehicle[rndTank].id.Value+"]");
				dorveno.wboglobal.GData.increaseTankUpgrade(rndDBID, 1);
				isupgrade = true;
			}
			else{
				isupgrade = false;
				Debug.Log("Give! ["+StaticDb.Instance.vehicle[rndTank].id.Value+"]");
				dorveno.wboglobal.GData.GiveTank(rndDBID);
			}
			// The reward is committed and saved here, before any thimble is picked, so the chosen
			// thimble does not affect the result.
			dorveno.wboglobal.GData.achievedTankDBID = rndDBID;
			dorveno.wboglobal.GData.RemoveSilverCoins(100);
			dorveno.wboglobal.GData.Save();
			m_boxAnimator.SetTrigger("mix");
			StartCoroutine(MixAnimation());
		}

		/// <summary>
		/// iId is one-based: it indexes m_thimble and m_pivots at iId-1 and sets the animator's
		/// select parameter, which OnEnable resets to 0. Clicks outside WAIT_SELECT are ignored,
		/// and switching to SELECTED at once blocks a second pick.
		/// </summary>
		public void OnSelect(int iId)
		{
			if (m_state != EState.WAIT_SELECT)
				return;

			m_state = EState.SELECTED;
			m_boxAnimator.SetInteger("select", iId);
			StartCoroutine(AnimateSelection(iId));
		}

		IEnumerator AnimateSelection(int iId)
		{
			Transform thimble = m_thimble[iId-1];
			if (m_selectionEffect != null)
			{
				m_effect = GameObject.Instantiate(m_selectionEffect, thimble.position, thimble.rotation);
				m_effect.localScale = new Vector3(6.0f,6.0f,6.0f);
				m_effect.parent = transform;
			}
			// After a short delay the drawn vehicle is built under the chosen pivot at unit scale
			// with particles off, and Update then keeps it spinning.
			yield return new WaitForSeconds(0.1f);
			Transform parent = m_pivots[iId-1];
			m_view = LevelObjects.Factory.Instance.InstanceTankView(rndTank, parent);
			m_view.transform.localScale = Vector3.one;
			m_view.EnableParticles(false);
			yield return new WaitForSeconds(1);
			if (isupgrade)
				txtUpgrade.gameObject.SetActive(true);
			m_playBtn.gameObject.SetActive(true);
			exitBtn.gameObject.SetActive(true);
			refreshBtn.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// After two seconds the loop runs twice. The first pass finds MIXED and sets
		/// MIXED_SUCCESS; the second sets the idle trigger, waits one more frame and opens
		/// selection. Picks are therefore accepted about two seconds and three frames after the
		/// buy.
		/// </summary>
		IEnumerator MixAnimation()
		{
			yield return new WaitForSeconds(2);
			while(true)
			{
				yield return null;
				if (m_state == EState.MIXED_SUCCESS)
				{
					m_boxAnimator.SetTrigger("idle");
					yield return null;
					m_state = EState.WAIT_SELECT;
					break;
				}
				m_state = EState.MIXED_SUCCESS;
			}
		}
		
		/// <summary>
		/// Prepares a fresh draw: the effect and vehicle model left from the previous draw are
		/// destroyed, and the state returns to START.
		/// </summary>
		void OnEnable()
		{
			buyBtn = m_buyBtn.GetComponent<UnityEngine.UI.Button>();
			if (!dorveno.wboglobal.GData.isEnoughSilverCoins(100))
			{
				buyBtn.interactable = false;
			}
			else{
				buyBtn.interactable = true;
			}
			isupgrade = false;
			txtUpgrade.gameObject.SetActive(false);
			m_state = EState.START;
			// Both triggers are cleared before idle is set, so a pending mix trigger cannot fire
			// after the dialog reopens.
			m_boxAnimator.ResetTrigger("idle");
			m_boxAnimator.ResetTrigger("mix");
			m_boxAnimator.SetTrigger("idle");
			m_boxAnimator.SetInteger("select", 0);
			m_playBtn.gameObject.SetActive(false);
			m_buyBtn.gameObject.SetActive(true);
			refreshBtn.gameObject.SetActive(false);

			if (m_effect != null)
			{
				DestroyObject(m_effect.gameObject);
			}
			m_effect = null;

			if (m_view != null)
			{
				DestroyObject(m_view.gameObject);
			}
			m_view = null;

		}

		void Update()
		{
			if (m_view!=null)
			{
				// Turns the shown vehicle about its local Y axis at 40 degrees per second,
				// independent of frame rate.
				m_view.transform.localRotation = m_view.transform.localRotation * Quaternion.Euler(  0 , 40.0f*Time.deltaTime , 0);
			}
		}
	}
}
