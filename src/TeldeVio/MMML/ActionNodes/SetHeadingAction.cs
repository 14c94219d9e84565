/*
 * Action node that sets the target's heading from a value in degrees, converted to radians, then
 * reports CONTINUE.
 */
using TeldeVio.MMML;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class SetHeadingAction : ActionNode
    {
        public ValueNode Heading;
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectHeading = MathHelper.ToRadians(Heading.GetValue(target));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
