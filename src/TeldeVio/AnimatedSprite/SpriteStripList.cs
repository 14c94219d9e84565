/*
 * An array of strip definitions for one sprite; the parameterless constructor leaves spriteStrips
 * null.
 */
namespace TeldeVio.AnimatedSprite
{
    public partial class SpriteStripList
    {
        public SpriteStripDefinition[] spriteStrips;

        public SpriteStripList()
        {
        }

        public SpriteStripList(int numStrips)
        {
            spriteStrips = new SpriteStripDefinition[numStrips];
        }
    }
}
