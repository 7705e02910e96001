/*
 * Interactor that revives every live target through its role parameters on start, with nothing to
 * undo on end.
 */
using UnityEngine;

namespace dorveno.Interactors
{
    public class ReviveObjects : Interactor
    {
        private float m_fPower = 0.0f;

        public ReviveObjects()
        {

        }

        public override void Start()
        {
            // Read before base.Start, which clears m_bullet.
            m_fPower = m_bullet.Record.power.Value;

            foreach (var obj in m_arObjects) {
                if (!obj.IsDestroyed) {
                    obj.RoleParams.Revive();
                }
            }
            base.Start();
        }

    } //public class ReviveObjects : Interactor
}
