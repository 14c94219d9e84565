/*
 * Base node of a script action tree: Run executes the children in order, and subclasses override
 * Run either to apply one effect or to guard RunChildNodes behind a test.
 */
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML
{
    public class ActionNode
    {
        public ActionNode[] actions;          
        public string name;

        public int indexid;
                 
        public virtual ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            return RunChildNodes(target,gameTime);
        }        


        protected virtual ACTIONRUNRESULTS RunChildNodes(IMovableObject target, GameTime gameTime)
        {
            // A child returning STOP ends this list but reports CONTINUE upward, so the parent
            // carries on; ABORT ends the list and passes upward. With children A, B (STOP), C,
            // child C is skipped. actions must not be null.
            for (var x = 0; x < actions.Length; x++)
            {
                var res = actions[x].Run(target, gameTime);

                switch (res)
                {
                    case ACTIONRUNRESULTS.STOP:
                        return ACTIONRUNRESULTS.CONTINUE;                                                
                    case ACTIONRUNRESULTS.ABORT:
                        return ACTIONRUNRESULTS.ABORT;                        
                }
            }

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
