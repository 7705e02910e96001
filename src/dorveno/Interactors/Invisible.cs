/*
 * Interactor that flags the main player invisible on start and clears the flag on end, logging
 * each change and ignoring its target list.
 */
using UnityEngine;

namespace dorveno.Interactors
{
    public class Invisible : Interactor
    {

        public Invisible()
        {

        }

        public override void Start()
        {
            Debug.Log("INVISIBLE!!!!!!!!!!");
            game.mplayer.invisible = true;
            base.Start();
        }

        public override void End()
        {
            Debug.Log("END INVISIBLE!!!!!!!!!!");
            game.mplayer.invisible = false;
            base.End();
        }

    } //public class Invisible : Interactor
}
