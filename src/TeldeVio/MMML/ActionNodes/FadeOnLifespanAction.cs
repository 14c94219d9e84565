/*
 * Sets the target's sprite alpha from its age over its lifespan, so the sprite fades in and then
 * back out.
 */
using Microsoft.Xna.Framework;
using TeldeVio.MMML.ValueNodes;

namespace TeldeVio.MMML.ActionNodes
{
    class FadeOnLifespanAction : ActionNode
    {
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Don't do anything if lifespan is 0
            if (target.ObjectLifespan <= 0f)
            {
                return ACTIONRUNRESULTS.CONTINUE;
            }
            
            // Based on an upside-down parabolic curve
            float t = target.ObjectAge / target.ObjectLifespan;
            // For example, t = 0 or 1 gives 0, t = 0.25 gives 0.75, and t = 0.5 gives the peak of
            // 1.
            float a = 4 * t * (1 - t);
            target.ObjectSpriteAlpha = a;

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
