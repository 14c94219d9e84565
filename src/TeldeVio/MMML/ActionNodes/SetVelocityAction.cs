/*
 * Action node that sets the target's speed; for a MovableSprite the setter also rebuilds the
 * velocity vector from the heading.
 */
using Microsoft.Xna.Framework;
using TeldeVio.MMML;

namespace TeldeVio.MMML.ActionNodes
{
    class SetVelocityAction : ActionNode
    {
        public ValueNode Velocity;
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            target.ObjectVelocity = Velocity.GetValue(target);
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
