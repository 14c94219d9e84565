/*
 * Runs its children only when a comparison of two script values holds; otherwise it returns
 * CONTINUE so sibling actions still run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TeldeVio.MMML.ActionNodes
{
    //if - if something happens then do something else.
    class IfAction : ActionNode
    {
        public COMPARISON_TYPE compareType;
        public ValueNode Left;
        public ValueNode Right;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Each case exits only when its test fails, so GREATER and LESSER also pass on equal
            // values: with Left 5 and Right 5, the children run under either. An unlisted
            // compareType always runs them. EQUAL uses exact float equality.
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

            return RunChildNodes(target,gameTime);
                            
        }


    }
}
