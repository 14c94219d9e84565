/*
 * Turns the target by a script amount given in degrees.
 */
using Microsoft.Xna.Framework;


namespace TeldeVio.MMML.ActionNodes
{
    class AddHeadingAction : ActionNode
    {
        public ValueNode heading;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            var newHeading = target.ObjectHeading + MathHelper.ToRadians(heading.GetValue(target));
            // Wrapped to the range -pi to pi: 3.0 rad plus 90 degrees gives 4.571, which is stored
            // as -1.712.
            target.ObjectHeading = MathHelper.WrapAngle(newHeading);

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
