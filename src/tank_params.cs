/*
 * Shows the stats of the tank whose database id is selected. The display has a special-weapon icon
 * plus bars and text for hit points, speed, attack speed and damage, with the owner's upgrade
 * level added to hit points and damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class tank_params : MonoBehaviour {
	public GameObject specAbilty;
	public Image specAbiltyImage;
	public Image m_rpHpFill;
	public Image m_rpHpUpgrade;
	public Text m_rpHpValue;
	
	public Image m_rpSpeedFill;
	public Text m_rpSpeedValue;
	
	public Image m_rpAttackSpeedFill;
	public Text m_rpAttackSpeedValue;
	
	public Image m_rpDamageFill;
	public Image m_rpDamageUpgrade;
	public Text m_rpDamageValue;

    /// <summary>
    /// Starts at -1 so the first fixed step refreshes the display once a real id is selected.
    /// </summary>
    private int lastselDBID = -1;
    // Use this for initialization
    void Start () {
	
	}

	void FixedUpdate () {

        if (dorveno.wboglobal.GData.selectedDBID != lastselDBID)
        {
			// The id is stored before the lookup, so an id missing from the vehicle table is not
			// retried until the selection changes.
			lastselDBID = dorveno.wboglobal.GData.selectedDBID;
			
			if (!StaticDb.Instance.vehicle.ContainsKey(lastselDBID))
				return;
			
			if (StaticDb.Instance.vehicle[lastselDBID].specweaponid.Value > 0)
			{
				specAbilty.SetActive(true);
				specAbiltyImage.sprite = LevelObjects.Factory.Instance.
					GetWeaponSprite(StaticDb.Instance.vehicle[lastselDBID].specweaponid.Value);
			}
			else
			{									 
				specAbilty.SetActive(false);		 
			}	
			
			int tankupgradeval = dorveno.wboglobal.GData.getTankUpgrade(lastselDBID);
			
			// Stats run from 0 to 100 and become fills directly. Each upgrade level adds 2 points
			// to the upgrade bar, so hardness 60 at level 5 gives fills of 0.6 and 0.7. Speed and
			// attack speed have no upgrade bar.
			m_rpHpFill.fillAmount = (float)StaticDb.Instance.vehicle[lastselDBID].hardness.Value/100;
					
			if (tankupgradeval > 0)
				m_rpHpUpgrade.fillAmount = m_rpHpFill.fillAmount + (float)tankupgradeval*2/100;						  
			else						
				m_rpHpUpgrade.fillAmount = m_rpHpFill.fillAmount;
										
			// With an upgrade the text reads like "60 + 5", with the bonus in yellow rich text.
			if (tankupgradeval > 0)
				m_rpHpValue.text = StaticDb.Instance.vehicle[lastselDBID].hardness.Value.ToString()+" <color=yellow>+ "+tankupgradeval.ToString()+"</color>";
			else
				m_rpHpValue.text = StaticDb.Instance.vehicle[lastselDBID].hardness.Value.ToString();
					
			m_rpSpeedFill.fillAmount = (float)StaticDb.Instance.vehicle[lastselDBID].speed.Value/100;
			m_rpSpeedValue.text = StaticDb.Instance.vehicle[lastselDBID].speed.Value.ToString();
					
			m_rpAttackSpeedFill.fillAmount = (float)StaticDb.Instance.vehicle[lastselDBID].attackspeed.Value/100;
			m_rpAttackSpeedValue.text = StaticDb.Instance.vehicle[lastselDBID].attackspeed.Value.ToString();
					
			m_rpDamageFill.fillAmount = (float)StaticDb.Instance.vehicle[lastselDBID].damage.Value/100;
			
			if (tankupgradeval > 0)
				m_rpDamageUpgrade.fillAmount = m_rpDamageFill.fillAmount + (float)tankupgradeval*2/100;						  
			else						
				m_rpDamageUpgrade.fillAmount = m_rpDamageFill.fillAmount;
			
			if (tankupgradeval > 0)
				m_rpDamageValue.text = StaticDb.Instance.vehicle[lastselDBID].damage.Value.ToString()+" <color=yellow>+ "+tankupgradeval.ToString()+"</color>";
			else
				m_rpDamageValue.text = StaticDb.Instance.vehicle[lastselDBID].damage.Value.ToString();
		}
    }
}
