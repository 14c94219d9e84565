/*
 * Declares two enums: a three-way comparison kind and a choice among four named flag slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TeldeVio.MMML.ActionNodes
{
    public enum COMPARISON_TYPE
    {
        EQUAL,
        GREATER,
        LESSER
    }

    public enum FlagToCheck
    {
        Float1,
        Float2,
        Int1,
        Int2
    }
}
