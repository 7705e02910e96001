/*
 * Interactor that subtracts damage from each live target's HP once on start, computed from the
 * bullet owner's DAMAGE param, its damage_mult property and the bullet's power.
 */
using UnityEngine;
using System;

namespace dorveno.Interactors
{
    public class ApplyDamage : Interactor
    {


        public ApplyDamage()
		{

		}

		public override void Start()
		{
			int iDamage = 1;
			// Any failure reading the caster falls back to 1 damage; a missing damage_mult counts
			// as 100 percent.
			try {
				iDamage = m_bullet.ownerCaster.RoleParams.GetParam( EParamType.DAMAGE).m_iVal;
				iDamage = iDamage * ( m_bullet.ownerCaster.GetProperty( "damage_mult" ) as int? ?? 100 ) / 100;
				if ( iDamage < 1) {
					iDamage = 1;
				}
			}  
			catch ( Exception) {
				iDamage = 1;
			}
            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
					// Example: damage 20 with mult 150 gives 30, and power 5 gives 30 * 5 / 10 =
					// 15 HP lost; at least 1 is always taken.
					float delta = (float)iDamage * m_bullet.Record.power.Value / 10;
					if ( delta < 1) {
						delta = 1;
					}
                    obj.RoleParams.SetVal(EParamType.HP, obj.RoleParams.GetParam(EParamType.HP).m_iVal - (int)delta);
                }
            }

            base.Start();
        }

        public override void End()
        {
            base.End();
        }
    } //public class ApplyDamage : Interactor 
}
