/*
 * Action node that sets the target's sprite alpha from its value node on each run, then reports
 * CONTINUE.
 */
using TeldeVio.MMML;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class SetAlphaAction : ActionNode
    {
        public ValueNode alpha;
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectSpriteAlpha = alpha.GetValue(target);
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
