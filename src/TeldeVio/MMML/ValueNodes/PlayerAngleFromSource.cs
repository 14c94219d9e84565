/*
 * Script variable $plyrangle: the angle from the source object to the player, in degrees, the unit
 * AddHeadingAction expects, recomputed on each call.
 */
using Microsoft.Xna.Framework;
using TeldeVio.Engine;


namespace TeldeVio.MMML.ValueNodes
{
    public class PlayerAngleFromSource : ValueNode
    {
        public PlayerAngleFromSource()
        {
            valueType = VALUE_TYPE.VARIABLE;
        }

        public override float GetValue(IMovableObject src)
        {

            return MathHelper.ToDegrees(Util.GetAngleBetweenVectors(src.ObjectPosition, World.CurrentWorld.Player.position));
        }
    }
}
