/*
 * Interactor that shifts each live target's move speed by a percentage of its revive speed. It
 * keeps a separate modifier per target in a dictionary so that End removes exactly what Start
 * added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace dorveno.Interactors
{
    public class AddSpeed : Interactor
    {
        private Modifier m_modAddSpeed = new Modifier();
        private Dictionary<sceneobject, Modifier> m_arModAddSpeed = new Dictionary<sceneobject, Modifier>();

        public AddSpeed()
        {

        }

        public override void Start()
        {
            m_modAddSpeed.ApplyType = EApplyType.ADD;
            m_modAddSpeed.ValueType = EValueType.VALUE;
            m_modAddSpeed.Value = m_bullet.Record.power.Value;

            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
                    var paramSpeed = obj.RoleParams.GetParam(EParamType.MOVE_SPEED);
                    // The magnitude of power is capped at 100 percent and applied to the revive
                    // speed, then the sign of power is restored. Example: revive speed 50 and
                    // power -20 give a -10 modifier.
                    float dt = Mathf.Abs(m_bullet.Record.power.Value);
                    if (dt < 0 ) {
                        dt = 0;
                    }
                    else if (dt > 100) {
                        dt = 100;
                    }
                    dt = (paramSpeed.m_iReviveValue / 100.0f * dt);
                    if (m_bullet.Record.power.Value < 0) {
                        dt = -dt;
                    }
                    // A fresh modifier per target; afterwards the field holds the last one
                    // created.
                    m_modAddSpeed = new Modifier { ApplyType = m_modAddSpeed.ApplyType, ValueType = m_modAddSpeed.ValueType };	// each target its own
                    m_arModAddSpeed[obj] = m_modAddSpeed;
                    m_modAddSpeed.Value = dt;
                    obj.RoleParams.AddModifier(EParamType.MOVE_SPEED, m_modAddSpeed);
                }
            }
            base.Start();
        }

        public override void End()
        {
            foreach (var obj in m_arObjects) {
                if (obj != null) {
                    if (obj.gameObject != null) {
                        if (!obj.IsDestroyed) {
                            // Removes the modifier this target received in Start.
                            obj.RoleParams.RemoveModifier(EParamType.MOVE_SPEED, m_arModAddSpeed[obj]);
                        }
                    }
                }
            }
            base.End();

        }

    } //public class AddSpeed : Interactor
}
