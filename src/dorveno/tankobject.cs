/*
 * Keeps a tank's three weapon slots and one timed effect, and derives its movement speed from the
 * role parameters. The constructor and pickups fill the slots, and the attack methods fire from
 * them. Update clears the alternate and special slots, or resets the primary one, once they run
 * out of bullets. AddEffect sets the effect, its expiry, any speed multiplier and any visual.
 * Update later restores the base speed when the time passes, and OnPropertyChanged reapplies the
 * active multiplier whenever the base speed changes.
 */
using UnityEngine;
using dorveno.weapon;
using System;
using Assets.Scripts;
using LevelObjects;

namespace dorveno
{
	public class tankobject : sceneobject {
		//область параметров танка
		
		public enum Effects
		{
			NULL,
			DOUBLEGUN,
			DOUBLESPEEDGUN,
			DOUBLESPEED,
			REVIVE,
			DOUBLEMONEY,
			ENEMYSLOW,
			DOUBLESLOW,
		}
		
		public int currUpgrade_HP{get; set;}

		public int currUpgrade_DAMAGE{get; set;}

	    private BaseWeapon m_currWeapon;
		private BaseWeapon m_altWeapon;
		private BaseWeapon m_specWeapon;
		
		private Transform prefEffect;
		
		public TankView View{get{return tank;}}
		
		float effecttime;
        public float tankspeed;
		float originaltankspeed;
	    public Effects tankeffect{get; private set;}
		
		public BaseWeapon CurrWeapon {get{return m_currWeapon;}}
		public BaseWeapon AltWeapon {get{return m_altWeapon;}}
		public BaseWeapon SpecWeapon {get{return m_specWeapon;}}
		
		protected TankView tank = null;

		protected tankobject()
		{
			// The primary slot starts with weapon id 1, the same weapon Update falls back to, so
			// TryAttack has a weapon from construction on.
			m_currWeapon = new BaseWeapon(1, this);
		}

        public void AnimateShoot() { 
		}

        public void HideFromRadar(bool bHide)
        {		
		}
		
		protected override void OnPropertyChanged(string strName)
        {
            if (strName.Equals("move_speed"))
            {
                // If the speed lookup throws, the speed falls back to 5. The active effect then
                // scales the speed: a base of 8 gives 4 under DOUBLESLOW and 16 under DOUBLESPEED.
                try{tankspeed = RoleParams.GetVal(EParamType.MOVE_SPEED);}
				catch(Exception)
				{
					tankspeed = 5;
				}
				
				if (tankeffect == Effects.DOUBLESLOW)//если слоу-мо, то половина скорости
					tankspeed = tankspeed/2;
				
				if (tankeffect == Effects.DOUBLESPEED)//если ускорение, то двойная скорость
					tankspeed = tankspeed*2;
            }
                      
        }//protected override void OnPropertyChanged(string strName)
		
		// Use this for initialization
		void Start () {
			tankeffect = Effects.NULL;
		}
		
		protected virtual void Update () {			
			//снимаем блок с танка, если вышло время
			if (tankeffect != Effects.NULL && effecttime < Time.time)
			{				
				// Only the slow and speed effects change the speed and create a visual, so only
				// they restore the base speed and destroy it; other effects just clear.
				if (tankeffect == Effects.DOUBLESLOW)
				{
					tankspeed = RoleParams.GetVal(EParamType.MOVE_SPEED);
					Destroy(prefEffect.gameObject);
				}
				
				if (tankeffect == Effects.DOUBLESPEED)
				{
					tankspeed = RoleParams.GetVal(EParamType.MOVE_SPEED);
					Destroy(prefEffect.gameObject);
				}
				
				tankeffect = Effects.NULL;
			}

            if (m_altWeapon != null && !m_altWeapon.IsHaveBullets())
            {
                // Cleanup alt weapon
                m_altWeapon = null;
            }
            
            // The primary slot is refilled with weapon id 1 rather than emptied. The alternate and
            // special slots become null instead, so their attack methods return false.
            if (m_currWeapon != null && !m_currWeapon.IsHaveBullets())
            {   // Cleanup current weapon
                m_currWeapon = new BaseWeapon(1, this);
            }

            if (m_specWeapon != null && !m_specWeapon.IsHaveBullets())
            {  
                m_specWeapon = null;
            }
	
		}
		
		public bool TryAttack( Vector3 vSpawnPos, Vector3 vDir) {
			return m_currWeapon.TryAttack(vSpawnPos, vDir);
		}

		public bool TryAltAttack(Vector3 vSpawnPos, Vector3 vDir) {
			if (m_altWeapon != null)
                return m_altWeapon.TryAttack(vSpawnPos, vDir);
            return false;
		}

        public bool TrySpecAttack(Vector3 vSpawnPos, Vector3 vDir) {
			if (m_specWeapon != null)
                return m_specWeapon.TryAttack(vSpawnPos, vDir);
            return false;
		}
		
		/// <summary>
		/// The new weapon's own flags choose the slot: alternate first, then special, otherwise
		/// primary. The previous weapon in that slot is replaced, and this version returns true in
		/// all three cases.
		/// </summary>
		public virtual bool TryPickUpWeapon( int iWeaponId) {
			dorveno.weapon.BaseWeapon pickweapon = new dorveno.weapon.BaseWeapon(iWeaponId, this);
            if (pickweapon.IsAlt)
            {
                m_altWeapon = pickweapon;
                return true;
            }
			else if (pickweapon.isSpecial)
			{
				m_specWeapon = pickweapon;
                return true;
			}
            else 
            {		
				m_currWeapon = pickweapon;
                return true;
            }
        } 
        
		public bool AddEffect(Effects effect, float time = 0)
		{
			if (prefEffect != null && time > 0 && tankeffect != effect)//визуал прежнего эффекта уходит вместе с ним
				Destroy(prefEffect.gameObject);
			
			//если время нулевое, то применяем один раз эффект и выходим
			if (time <= 0)
			{
				// Zero or negative time means an instant effect. Only REVIVE has one and returns
				// true; any other effect returns false without changing state.
				if (effect == Effects.REVIVE)//воскрешение
				{
					RoleParams.Revive();
					return true;
				}
				
				return false;
			}
			
			// Expiry restarts from now rather than adding up: at Time.time 100 with time 10 the
			// effect ends at 110, even when the same effect is reapplied.
			effecttime = Time.time + time;
			
			if (tankeffect != Effects.NULL && tankeffect == effect)//если уже на танке стоит этот эффект
			{
				//значит просто добавим время и выйдем
				
				return true;
			}
			
			// Resetting to the base speed before applying the multiplier keeps a switch from speed
			// to slow from compounding: base 8 gives 4, not 8. Effects other than slow and speed
			// run at the plain base speed with no visual.
			tankspeed = RoleParams.GetVal(EParamType.MOVE_SPEED);//снимаем изменение скорости прежнего эффекта
			tankeffect = effect;
			
			if (tankeffect != Effects.NULL && effect == Effects.DOUBLESLOW)//если слоу-мо, то половина скорости
			{
				tankspeed = tankspeed/2;

			   prefEffect = Factory.Instance.InstanceObject("sloweffect", transform.position, Quaternion.Euler(Vector3.zero));			   
			   prefEffect.SetParent(transform);
			   prefEffect.localPosition = Vector3.zero;
			   prefEffect.localRotation = Quaternion.Euler(Vector3.zero);
			}
			
			if (tankeffect != Effects.NULL && effect == Effects.DOUBLESPEED)//если двойная скорость, то - вдвое скорость
			{
				tankspeed = tankspeed*2;

				prefEffect = Factory.Instance.InstanceObject("fasteffect", transform.position, Quaternion.Euler(Vector3.zero));
				prefEffect.SetParent(transform);
				prefEffect.localPosition = Vector3.zero;
				prefEffect.localRotation = Quaternion.Euler(Vector3.zero);
			}
			
			return true;//добавление эффекта
		}
	}
}//namespace dorveno
