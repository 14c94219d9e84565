/*
 * Value node that ignores its source object and returns the current world's difficulty, marked as
 * a VARIABLE value.
 */
using TeldeVio.Object;
using TeldeVio.MMML;
using TeldeVio.Engine;

namespace TeldeVio.MMML.ValueNodes
{
    class DifficultyValue : ValueNode
    {
        public DifficultyValue()
        {
            valueType = VALUE_TYPE.VARIABLE;
        }

        public override float GetValue(IMovableObject src)
        {
            return World.CurrentWorld.Difficulty;
        }
    }
}
