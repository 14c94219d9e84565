/*
 * Sets the target's spark color from three channel values evaluated against the target.
 */
using System;
using System.Linq;
using TeldeVio.MMML.ValueNodes;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    public class SetSparkColor : ActionNode
    {
        public ValueNode Red;
        public ValueNode Green;
        public ValueNode Blue;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Each channel is truncated toward zero and capped at 255, so 300.7 becomes 255 and
            // 128.9 becomes 128.
            target.ObjectSparkColor = new Color(Math.Min(255, (int)(this.Red.GetValue(target))), Math.Min(255, (int)(this.Green.GetValue(target))), Math.Min(255, (int)(this.Blue.GetValue(target))));
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
