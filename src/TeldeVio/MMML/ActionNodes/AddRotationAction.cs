/*
 * Adds the rotation value, given in degrees and converted to radians, to the target's sprite
 * rotation on each run.
 */
using Microsoft.Xna.Framework;
using TeldeVio.MMML.ValueNodes;

namespace TeldeVio.MMML.ActionNodes
{
    public class AddRotationAction : ActionNode
    {
        public ValueNode rotation;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectSpriteRotation += MathHelper.ToRadians(this.rotation.GetValue(target));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
