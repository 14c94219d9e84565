/*
 * Script node that runs its child nodes only when a comparison of Left and Right, both read from
 * the target, holds. EQUAL passes when they are equal, GREATER when Left is not below Right, and
 * LESSER when Left is not above Right, so equal values also pass both ordering tests. A failed
 * test returns CONTINUE; a passed one runs the children and returns STOP unless they ABORT.
 */
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML.ActionNodes
{
    class ExIfAction : ActionNode
    {
        public COMPARISON_TYPE compareType;
        public ValueNode Left;
        public ValueNode Right;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // A compareType other than these three skips the test and goes straight to the
            // children.
            switch (compareType)
            {
                case COMPARISON_TYPE.EQUAL:
                    if (Left.GetValue(target) != Right.GetValue(target))
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
                case COMPARISON_TYPE.GREATER:
                    if (Left.GetValue(target) < Right.GetValue(target))
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
                case COMPARISON_TYPE.LESSER:
                    if (Left.GetValue(target) > Right.GetValue(target))
                        return ACTIONRUNRESULTS.CONTINUE;
                    break;
            }
            
            ACTIONRUNRESULTS result = RunChildNodes(target, gameTime);
            if (result == ACTIONRUNRESULTS.ABORT)
                return ACTIONRUNRESULTS.ABORT;

            return ACTIONRUNRESULTS.STOP;
        }
    }
}
