/*
 * Marks the target inactive and returns ABORT once its position leaves the current world's bounds;
 * otherwise it returns CONTINUE.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using System.Xml.Linq;
using TeldeVio.Engine;

namespace TeldeVio.MMML.ActionNodes
{
    class DieOnExitAction : ActionNode
    {
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // The position is truncated to whole pixels for the test, so an x of -0.5 counts as 0.
            if (!World.CurrentWorld.WorldBounds.Contains((int)target.ObjectPosition.X, (int)target.ObjectPosition.Y))
            {
                target.ObjectIsActive = false;
                return ACTIONRUNRESULTS.ABORT;
            }
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
