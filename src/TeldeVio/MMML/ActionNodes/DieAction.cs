/*
 * Kills the target by marking it inactive, then returns ABORT instead of CONTINUE.
 */
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class DieAction: ActionNode
    {
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectIsActive = false;

            return ACTIONRUNRESULTS.ABORT;
        }
    }
}
