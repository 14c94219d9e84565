/*
 * An action node that reports CONTINUE until the target's age reaches duration, then runs its
 * child nodes and returns their result.
 */
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class AfterAction: ActionNode
    {
        public ValueNode duration;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            if (target.ObjectAge >= duration.GetValue(target))
            {
                return RunChildNodes(target, gameTime);
            }
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
