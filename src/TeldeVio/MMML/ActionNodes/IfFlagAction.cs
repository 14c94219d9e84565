/*
 * Runs its children only when a script value exactly equals the chosen flag on the target;
 * otherwise it returns CONTINUE so sibling actions still run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TeldeVio.MMML.ActionNodes
{
    class IfFlagAction : ActionNode
    {
        public FlagToCheck flagToCheck;
        public ValueNode valueToCheck;


        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Evaluated once against the target before the flag is chosen.
            var value = valueToCheck.GetValue(target);
            // A flagToCheck outside the four cases runs the children without any test.
            switch (flagToCheck) {
                case FlagToCheck.Float1:
                    if (value != target.flagf1)
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
                case FlagToCheck.Float2:
                    if (value != target.flagf2)
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
                case FlagToCheck.Int1:
                    if (value != target.flagi1)
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
                case FlagToCheck.Int2:
                    if (value != target.flagi2)
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
            }

            return RunChildNodes(target, gameTime);
        }
    }
}
