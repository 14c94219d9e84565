/*
 * Copies the target's heading into its sprite rotation; later heading changes are not followed
 * until this runs again.
 */
using Microsoft.Xna.Framework;


namespace TeldeVio.MMML.ActionNodes
{
    class RotationSyncHeadingAction : ActionNode
    {
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {            
            target.ObjectSpriteRotation = target.ObjectHeading;
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
