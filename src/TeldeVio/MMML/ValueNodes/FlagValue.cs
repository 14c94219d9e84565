/*
 * Reads one of the target's four flag fields, chosen when the node is constructed. This lets a
 * value written earlier, for example by setflag, be used as an operand.
 */
using System.Linq;

namespace TeldeVio.MMML.ValueNodes
{
    public class FlagValue : ValueNode
    {
        /// <summary>
        /// Store which flag we should be getting the value from.
        /// </summary>
        private TeldeVio.MMML.ActionNodes.FlagToCheck flagToReturn;

        public FlagValue(TeldeVio.MMML.ActionNodes.FlagToCheck targetFlag)
        {
            this.flagToReturn = targetFlag;
            this.valueType = VALUE_TYPE.VARIABLE;
        }

        public override float GetValue(IMovableObject src)
        {
            switch(this.flagToReturn)
            {
                case MMML.ActionNodes.FlagToCheck.Float1:
                    return src.flagf1;
                case MMML.ActionNodes.FlagToCheck.Float2:
                    return src.flagf2;
                case MMML.ActionNodes.FlagToCheck.Int1:
                    // Integer flags are widened to float, so a flagi1 of 3 returns 3.0.
                    return src.flagi1;
                case MMML.ActionNodes.FlagToCheck.Int2:
                    return src.flagi2;
            }
            // This line is reached only for a FlagToCheck value outside the four cases, and it
            // yields 0.
            return 0.0f;
        } 
    }
}
