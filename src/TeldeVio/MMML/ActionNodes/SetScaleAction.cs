using Microsoft.Xna.Framework;
using TeldeVio.MMML.ValueNodes;

namespace TeldeVio.MMML.ActionNodes
{
    class SetScaleAction : ActionNode
    {
        /// <summary>
        /// Scale to set the sprite to
        /// </summary>
        public ValueNode scale;
                
        /// <summary>
        /// Run the action node
        /// </summary>
        /// <param name="target"></param>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // The value is applied as given, with no clamping, so zero or negative scales reach
            // the sprite unchanged.
            target.ObjectSpriteScale = this.scale.GetValue(target);
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
