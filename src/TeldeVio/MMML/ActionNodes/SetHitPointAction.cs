/*
 * Action node that sets the target's hitpoints to the floor of its value node, so 2.7 gives 2 and
 * -0.5 gives -1.
 */
using System;
using TeldeVio.MMML;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class SetHitPointAction : ActionNode
    {
        public ValueNode hitpoint;
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectHitpoints = (int)Math.Floor(hitpoint.GetValue(target));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
