using UnityEngine;
using System;

namespace dorveno.Interactors
{
    public class Freeze : Interactor
    {
        private Modifier m_modReduceSpeed = new Modifier();
        private Modifier m_modReduceCooldown = new Modifier();

        public Freeze()
        {

        }

        public override void Start()
        {
            m_modReduceSpeed.ApplyType = EApplyType.ADD;
            m_modReduceSpeed.ValueType = EValueType.VALUE;
            m_modReduceCooldown.ApplyType = EApplyType.ADD;
            m_modReduceCooldown.ValueType = EValueType.VALUE;
            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
                    if (obj.objTag == SO_TYPE.BONUS || obj.objTag == SO_TYPE.ENV) {
                        continue;
                    }
                    var paramSpeed = obj.RoleParams.GetParam(EParamType.MOVE_SPEED);
                    m_modReduceSpeed.Value = -1 * paramSpeed.m_iVal;
                    obj.RoleParams.AddModifier(EParamType.MOVE_SPEED, m_modReduceSpeed);

                    var paramCooldown = obj.RoleParams.GetParam(EParamType.ATTACK_COOLDOWN);
                    m_modReduceCooldown.Value = -1 * (paramCooldown.m_iVal + 1);
                    obj.RoleParams.AddModifier(EParamType.ATTACK_COOLDOWN, m_modReduceCooldown);
                    
                }
            }
            base.Start();
        }

        public override void End()
        {
            foreach (var obj in m_arObjects) {
                if (obj != null && obj.gameObject != null) {
                    if (!obj.IsDestroyed) {
                        if (obj.objTag == SO_TYPE.BONUS || obj.objTag == SO_TYPE.ENV) {
                            continue;
                        }
                        obj.RoleParams.RemoveModifier(EParamType.MOVE_SPEED, m_modReduceSpeed);
                        obj.RoleParams.RemoveModifier(EParamType.ATTACK_COOLDOWN, m_modReduceCooldown);
                    }
                }
            }
            base.End();
        }
    } //public class Freeze : Interactor
}
