/*
 * Moves the target to an absolute position given by two script values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TeldeVio.MMML.ActionNodes
{
    class SetPositionAction : ActionNode
    {
        public ValueNode x;
        public ValueNode y;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Both values are evaluated against the target before the move, so $srcx+1 adds 1 to
            // its x.
            target.ObjectPosition = new Vector2(x.GetValue(target), y.GetValue(target));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
