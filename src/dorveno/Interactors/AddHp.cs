/*
 * Interactor that heals each live target once on start by a percentage of its revive HP, using the
 * bullet's power as the percentage.
 */
using UnityEngine;

namespace dorveno.Interactors
{
    public class AddHp : Interactor
    {
        private float m_fPower = 0.0f;

        public AddHp()
        {

        }

        public override void Start()
        {
            // Read before base.Start, which clears m_bullet.
            m_fPower = m_bullet.Record.power.Value;

            foreach (var obj in m_arObjects) {
                if (obj != null) {
                    if (obj.gameObject != null) {
                        if (!obj.IsDestroyed) {
                            var paramHp = obj.RoleParams.GetParam(EParamType.HP);
                            // Negative power becomes 30 percent and anything above 100 becomes
                            // 100. Example: revive value 200, current HP 50 and power 25 give 50 +
                            // 200 / 100 * 25 = 100.
                            if (m_fPower < 0) {
                                m_fPower = 30;
                            }
                            else if (m_fPower > 100) {
                                m_fPower = 100;
                            }
                            obj.RoleParams.SetVal(EParamType.HP, (int)(paramHp.m_iVal + (paramHp.m_iReviveValue / 100.0f * m_fPower)));
                        }
                    }
                }
            }
            base.Start();
        }

    } //public class AddHp : Interactor
}
