/*
 * Sets the target's sprite tint from three script values.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TeldeVio.MMML.ActionNodes
{
    public class SetColorAction : ActionNode
    {
        public ValueNode Red;
        public ValueNode Green;
        public ValueNode Blue;
        
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Each channel is truncated to int and capped at 255, so 300.7 becomes 255 and 128.9
            // becomes 128.
            target.ObjectSpriteTint = new Color(
                Math.Min(255,(int)Red.GetValue(target)), 
                Math.Min(255,(int)Green.GetValue(target)), 
                Math.Min(255,(int)Blue.GetValue(target)));

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
