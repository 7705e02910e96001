/*
 * Builds a horizontal scrolling list with one item per vehicle marked for display. Each fixed step
 * then turns the scroll position into the shared selected index. Items are numbered in display
 * order and carry the vehicle's database id, so the list can jump to a tank given by database id.
 * Buying the selected tank switches the parent scene's buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using LevelObjects;

namespace solveria
{	
    public class tanklist : MonoBehaviour
    {
		public Transform go_content;
        public Transform pb_tankitem;
        public Transform go_tankpodium;
		float lastXpos;
		int lastselID;
		AudioSource m_change;
        // Use this for initialization
        void Start()
        {
			m_change = GetComponent<AudioSource>();	
			
			Quaternion o = new Quaternion(0, 0, 0, 0);
			lastXpos = 0;
			lastselID = 0;
			
			int idx = 0;
			// The shown count is taken first so the loop can tell which item is the last one.
			int iShown = StaticDb.Instance.vehicle.Count(v => v.Value.show_in_game.Value > 0);
            foreach (var table in StaticDb.Instance.vehicle)
			  if (table.Value.show_in_game.Value > 0)
			  {	
				Transform clone = Instantiate(pb_tankitem, Vector3.zero, o);
				
				clone.SetParent(go_content);
				
				clone.position = new Vector3(pb_tankitem.position.x, pb_tankitem.position.y, 0);
				
				clone.GetComponent<RectTransform>().localPosition = Vector3.zero;
				
				clone.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				
				clone.transform.localRotation = o;
				
				clone.GetComponent<tanklist_item>().elementID = idx;
				clone.GetComponent<tanklist_item>().elementDBID = table.Value.id.Value;
				clone.GetComponent<tanklist_item>().go_tankpodium = go_tankpodium;
				
				
				// Spacers stay only on the outer edges: the first item keeps its left spacer and
				// the last keeps its right one.
				if (idx != 0)
					clone.FindChild("leftspacer").gameObject.SetActive(false);
				if (idx < iShown-1)
					clone.FindChild("rightspacer").gameObject.SetActive(false);
				
				idx++;
					
				clone.transform.localScale = new Vector3(70, 70, 70);
						
				int id = table.Value.id.Value;
				// Factory.m_tanks is indexed by the vehicle's database id, and the copy's
				// particles are switched off for the menu.
				TankView clonetank = Instantiate(Factory.Instance.m_tanks[id]);							
				clonetank.transform.SetParent(clone.FindChild("tankview").transform);					
				clonetank.transform.localPosition = Vector3.zero;
				clonetank.transform.localRotation = o;
				clonetank.EnableParticles(false);
									  
				clone.GetComponent<tanklist_item>().tankpref = clonetank;
            }

			// Content width is the item count times the cell width, so 5 items of 200 give 1000
			// and the scroll range covers every item.
			go_content.GetComponent<RectTransform>().sizeDelta = 
					new Vector2((idx)*go_content.GetComponent<GridLayoutGroup>().cellSize.x,
								go_content.GetComponent<RectTransform>().rect.height);

			print("tanklist, Start()!");
        }

        void FixedUpdate()
        {	
        	// A pending database id above zero scrolls once to its item: elementID 2 of 5 items
        	// gives 2*100/4/100 = 0.5. Setting the id to -1 and saving stops the jump from
        	// repeating.
        	if (dorveno.wboglobal.GData.achievedTankDBID > 0)
			{
				//перелистывание слайдера к выбранному танку
				
				tanklist_item[] titems = FindObjectsOfType<tanklist_item>();
				
				foreach (var currobj in titems)				  
					if (currobj.elementDBID == dorveno.wboglobal.GData.achievedTankDBID)					
					{
						GetComponent<ScrollRect>().horizontalNormalizedPosition = 
								currobj.elementID*100f/(titems.Length-1)/100f;
						
						lastXpos = go_content.GetComponent<RectTransform>().localPosition.x;
						dorveno.wboglobal.GData.selectedID = 
									currobj.elementID;
						
						lastselID = dorveno.wboglobal.GData.selectedID;
						
						dorveno.wboglobal.GData.achievedTankDBID = -1;
						dorveno.wboglobal.GData.Save();
						
						return;
					}
			}
			
			// Scrolling recomputes the index from the content offset, so x = -450 with cells of
			// 200 gives 2. The sound plays only when the index changes.
			if (go_content.GetComponent<RectTransform>().localPosition.x != lastXpos) //играем звук
            {	
				lastXpos = go_content.GetComponent<RectTransform>().localPosition.x;
				dorveno.wboglobal.GData.selectedID = 
						Mathf.FloorToInt(Mathf.Abs(lastXpos)/go_content.GetComponent<GridLayoutGroup>().cellSize.x);
				
				if (dorveno.wboglobal.GData.selectedID != lastselID)
				{
					m_change.Play();
					lastselID = dorveno.wboglobal.GData.selectedID;
				}
			}	
        }

		//покупка выбранного танка, если она возможна	
		public void TryBuySelected()
		{
			// After a successful purchase, the scene two parents up hides its buy, ready and
			// not-ready buttons and its cannot-win object, and shows the start button.
			if (dorveno.wboglobal.GData.TryBuyTank())
			{
				transform.parent.parent.GetComponent<scene_tankselector>().btnNotRedy.gameObject.SetActive(false);
				transform.parent.parent.GetComponent<scene_tankselector>().btnRedy.gameObject.SetActive(false);
				transform.parent.parent.GetComponent<scene_tankselector>().btnStart.gameObject.SetActive(true);
				transform.parent.parent.GetComponent<scene_tankselector>().btnBuy.gameObject.SetActive(false);
				transform.parent.parent.GetComponent<scene_tankselector>().cannotwin.gameObject.SetActive(false);
			}
		}	
    }
}
