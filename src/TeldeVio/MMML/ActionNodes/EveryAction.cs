namespace TeldeVio.MMML.ActionNodes
{
    /// <summary>
    /// Acts on an interval of time to run child nodes; an expanded "Run Once" by allow an action to be
    /// triggered multiple times since the node will continue to exec per the time interval.
    /// </summary>
    public class EveryAction : ActionNode
    {
        public ValueNode Duration;

        public override ACTIONRUNRESULTS Run(IMovableObject target, Microsoft.Xna.Framework.GameTime gameTime)
        {
            // ObjectIterativeAge is one timer per object, and firing resets it. Two EveryAction
            // nodes on one object therefore share that timer.
            if (target.ObjectIterativeAge >= Duration.GetValue(target))
            {
                ACTIONRUNRESULTS runResult = RunChildNodes(target, gameTime);
                target.ObjectIterativeAge = 0.0f;
                switch (runResult)
                {
                    case ACTIONRUNRESULTS.STOP:
                        return ACTIONRUNRESULTS.STOP;
                    case ACTIONRUNRESULTS.CONTINUE:
                        // Once the node has fired, CONTINUE from the children is reported as STOP.
                        // Other results pass through unchanged.
                        return ACTIONRUNRESULTS.STOP;
                    default:
                        return runResult;
                }
            }
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
