using System;
using Microsoft.Xna.Framework;
using TeldeVio.Engine;
using TeldeVio.AnimatedSprite;
using TeldeVio.Object;
using TeldeVio.MMML.ValueNodes;

namespace TeldeVio.MMML.ActionNodes
{
    /// <summary>
    /// Stores an evaluated value into one of the object's four script flags.
    /// </summary>
    class SetFlagAction : ActionNode
    {
        /// <summary>
        /// Specify which flag we're storing in
        /// </summary>
        public FlagToCheck flagToCheck;
        
        /// <summary>
        /// The value we're going to store in flag
        /// </summary>
        public ValueNode valueToSet;

        /// <summary>
        /// Run the action node
        /// </summary>
        /// <param name="target"></param>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Evaluated once, before the switch, so a value that depends on the flag being set
            // reads the old value.
            float theValue = this.valueToSet.GetValue(target);
            switch (this.flagToCheck)
            {
                case FlagToCheck.Float1:
                    target.flagf1 = theValue;
                    break;
                case FlagToCheck.Float2:
                    target.flagf2 = theValue;
                    break;
                case FlagToCheck.Int1:
                    // The integer flags floor the value, so -1.5 becomes -2 rather than -1.
                    target.flagi1 = (int)Math.Floor(theValue);
                    break;
                case FlagToCheck.Int2:
                    target.flagi2 = (int)Math.Floor(theValue);
                    break;
            }

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
