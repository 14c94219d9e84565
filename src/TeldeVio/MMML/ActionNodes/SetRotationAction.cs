/*
 * Sets the target's sprite rotation from a value node given in degrees, converted to radians, and
 * always returns CONTINUE.
 */
using Microsoft.Xna.Framework;
using TeldeVio.AnimatedSprite;
using TeldeVio.Object;

namespace TeldeVio.MMML.ActionNodes
{
    class SetRotationAction: ActionNode
    {
        public ValueNode rotation;
        
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectSpriteRotation = MathHelper.ToRadians(rotation.GetValue(target));

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
