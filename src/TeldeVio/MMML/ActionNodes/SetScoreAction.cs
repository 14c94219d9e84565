using System;
using TeldeVio.MMML.ValueNodes;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class SetScoreAction : ActionNode
    {
        /// <summary>
        /// How much score to set to
        /// </summary>
        public ValueNode score;
                
        /// <summary>
        /// Run the action node
        /// </summary>
        /// <param name="target"></param>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Rounds to the nearest whole score; Math.Round uses banker's rounding, so 2.5 gives 2
            // and 3.5 gives 4.
            target.ObjectScore = (int)Math.Round(score.GetValue(target));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
