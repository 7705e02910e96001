/*
 * Interactor that adds the bullet's power as a flat DAMAGE_MULT modifier to each live target and
 * enlarges tank cannons to 1.6 while active. End removes that same modifier and restores the
 * cannon scale to one. One modifier object is shared by all targets, so removal depends on passing
 * back that exact instance.
 */
using UnityEngine;
using System;

namespace dorveno.Interactors
{
    public class AddDamageMult : Interactor
    {
        private Modifier m_mod = new Modifier();

        public AddDamageMult()
        {

        }

        public override void Start()
        {
            m_mod.ApplyType = EApplyType.ADD;
            m_mod.ValueType = EValueType.VALUE;
            // Read before base.Start, which clears m_bullet.
            m_mod.Value = m_bullet.Record.power.Value;
            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {               
                    obj.RoleParams.AddModifier(EParamType.DAMAGE_MULT, m_mod);
                }
            }

            m_arObjects.ForEach(
                (obj) => {
                    var t = obj as tankobject;
                    if (t != null && t.View.m_cannon != null) {
                        t.View.m_cannon.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                    }
                }
            );

            base.Start();
        }

        public override void End()
        {
            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
                    // Unlike Start, End also requires the game object to still exist before
                    // touching a target.
                    if (obj.gameObject != null)
                        obj.RoleParams.RemoveModifier(EParamType.DAMAGE_MULT, m_mod);
                }
            }

            m_arObjects.ForEach(
                (obj) => {
                    if (obj.gameObject != null) {
                        var t = obj as tankobject;
                        if (t != null && t.View.m_cannon != null) {
                            t.View.m_cannon.transform.localScale = Vector3.one;
                        }
                    }
                }
            );

            base.End();
        }
    } //public class AddDamageMult : Interactor 
}
