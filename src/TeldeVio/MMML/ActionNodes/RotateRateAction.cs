/*
 * Script node that spins the target's sprite at a rate in degrees per second, scaled by frame
 * time. For example, 90 over 0.5 s adds 45°, which is π/4 radians; WrapAngle then keeps the result
 * within -π to π. It returns CONTINUE.
 */
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class RotateRateAction : ActionNode
    {
        public ValueNode rotation;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            float rotdeg = rotation.GetValue(target) * (float)gameTime.ElapsedGameTime.TotalSeconds;

            float rotrad = MathHelper.ToRadians(rotdeg);
            target.ObjectSpriteRotation += rotrad;
            target.ObjectSpriteRotation = MathHelper.WrapAngle(target.ObjectSpriteRotation);
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
