/*
 * Value node that reads one property of the source object, chosen by the REQUIRED_SOURCE_VALUE set
 * at construction, and returns it as a float.
 */
namespace TeldeVio.MMML.ValueNodes
{
    class SourceValue : ValueNode
    {
        public REQUIRED_SOURCE_VALUE srcValueType;

        public SourceValue(REQUIRED_SOURCE_VALUE reqPos)
        {
            srcValueType = reqPos;
            valueType = VALUE_TYPE.VARIABLE;
        }

        public override float GetValue(IMovableObject src)
        {
            // Stays 0 for any enum value the switch does not handle, such as an out-of-range
            // integer cast to the enum.
            float retval = 0;
            switch (srcValueType)
            {
                case REQUIRED_SOURCE_VALUE.PosX:
                    retval = src.ObjectPosition.X;
                    break;
                case REQUIRED_SOURCE_VALUE.PosY:
                    retval = src.ObjectPosition.Y;
                    break;
                case REQUIRED_SOURCE_VALUE.Rotation:
                    retval = src.ObjectSpriteRotation; 
                    break;
                case REQUIRED_SOURCE_VALUE.Heading:
                    // Heading comes back in radians: after SetHeadingAction is given 90, this
                    // returns about 1.571.
                    retval = src.ObjectHeading; 
                    break;
                case REQUIRED_SOURCE_VALUE.Acceleration:
                    retval = src.ObjectAcceleration; 
                    break;
                case REQUIRED_SOURCE_VALUE.Velocity:
                    retval = src.ObjectVelocity; 
                    break;
                case REQUIRED_SOURCE_VALUE.HitPoints:
                    // Integer hitpoints and damage are converted implicitly to float.
                    retval = src.ObjectHitpoints; 
                    break;
                case REQUIRED_SOURCE_VALUE.Damage:
                    retval = src.ObjectDamage;
                    break;
            }
            return retval;
        }

        public enum REQUIRED_SOURCE_VALUE { PosX, PosY, Rotation,Heading,Velocity,Acceleration,HitPoints,Damage };
    }
}
