/*
 * Interactor that immobilises each live target, except bonus and environment objects, by adding
 * modifiers that cancel its current move speed and offset its attack cooldown. Each target gets
 * its own pair of modifiers, stored in two dictionaries keyed by the object. End removes exactly
 * those, after applying the same tag filter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace dorveno.Interactors
{
    public class Freeze : Interactor
    {
        private Modifier m_modReduceSpeed = new Modifier();
        private Modifier m_modReduceCooldown = new Modifier();
        private Dictionary<sceneobject, Modifier> m_arModReduceSpeed = new Dictionary<sceneobject, Modifier>();
        private Dictionary<sceneobject, Modifier> m_arModReduceCooldown = new Dictionary<sceneobject, Modifier>();

        public Freeze()
        {

        }

        public override void Start()
        {
            // Only the apply and value types are kept from these fields; per-target copies are
            // made in the loop.
            m_modReduceSpeed.ApplyType = EApplyType.ADD;
            m_modReduceSpeed.ValueType = EValueType.VALUE;
            m_modReduceCooldown.ApplyType = EApplyType.ADD;
            m_modReduceCooldown.ValueType = EValueType.VALUE;
            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
                    if (obj.objTag == SO_TYPE.BONUS || obj.objTag == SO_TYPE.ENV) {
                        continue;
                    }
                    m_modReduceSpeed = new Modifier { ApplyType = m_modReduceSpeed.ApplyType, ValueType = m_modReduceSpeed.ValueType };	// each target its own
                    m_modReduceCooldown = new Modifier { ApplyType = m_modReduceCooldown.ApplyType, ValueType = m_modReduceCooldown.ValueType };
                    m_arModReduceSpeed[obj] = m_modReduceSpeed;
                    m_arModReduceCooldown[obj] = m_modReduceCooldown;
                    var paramSpeed = obj.RoleParams.GetParam(EParamType.MOVE_SPEED);
                    // Cancels the value read now, so m_iVal 8 gets a -8 modifier.
                    m_modReduceSpeed.Value = -1 * paramSpeed.m_iVal;
                    obj.RoleParams.AddModifier(EParamType.MOVE_SPEED, m_modReduceSpeed);

                    var paramCooldown = obj.RoleParams.GetParam(EParamType.ATTACK_COOLDOWN);
                    // One past the current value: cooldown 3 gets a -4 modifier.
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
                        // Same tag filter as Start, so the dictionaries are only read for targets
                        // that received modifiers.
                        if (obj.objTag == SO_TYPE.BONUS || obj.objTag == SO_TYPE.ENV) {
                            continue;
                        }
                        obj.RoleParams.RemoveModifier(EParamType.MOVE_SPEED, m_arModReduceSpeed[obj]);
                        obj.RoleParams.RemoveModifier(EParamType.ATTACK_COOLDOWN, m_arModReduceCooldown[obj]);
                    }
                }
            }
            base.End();
        }
    } //public class Freeze : Interactor
}
