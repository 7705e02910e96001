/*
 * Moves a list item's tank model between its own slot and the shared podium according to the
 * selected index, and spins the models of owned tanks.
 */
using UnityEngine;
using Assets.Scripts;
using LevelObjects;
using Utils;

public class tanklist_item : MonoBehaviour
{
    public int elementID;
	public int elementDBID;
	public TankView tankpref;
	public Transform go_tankpodium;
	private Transform tankview;
    // Use this for initialization
    void Start()
    {		
		tankview = transform.FindChild("tankview");

		if (dorveno.wboglobal.GData.IsPlayerHaveTank(elementDBID))
			tankview.transform.GetChild(0).gameObject.AddComponent<ConstRotation>().yangle = 60f;			
    }
	
    void FixedUpdate()
    {
		//анимация, перемещение в подиумное положение
		if (dorveno.wboglobal.GData.selectedID == elementID)
		{	
			dorveno.wboglobal.GData.selectedDBID = elementDBID;
									   
			tankview.transform.localScale = 
						Vector3.Lerp(tankview.localScale, 
									 new Vector3(120, 120, 120),
									 Time.deltaTime*6
							);		
			
			tankview.SetParent(go_tankpodium);
	        tankview.transform.localPosition = Vector3.zero;
			
			tankview.GetComponent<RectTransform>().localPosition = Vector3.zero;
			
			// The null check keeps the rotation component, which Start may already have added,
			// from being added twice.
			if (dorveno.wboglobal.GData.IsPlayerHaveTank(elementDBID) &&
				tankview.transform.GetChild(0).gameObject.GetComponent<ConstRotation>() == null)
				tankview.transform.GetChild(0).gameObject.AddComponent<ConstRotation>().yangle = 60f;			
		}
		else
		{
			tankview.transform.localScale = 
						Vector3.Lerp(tankview.localScale, 
									 new Vector3(70, 70, 70),
									 Time.deltaTime*20
							);											
																		
			tankview.SetParent(transform);
	        tankview.transform.localPosition = Vector3.zero;			
			
			tankview.GetComponent<RectTransform>().localPosition = Vector3.zero;
		}	
    }
}
