/*
 * Describes one animation strip in a texture: its start offset, each frame's size, the draw
 * origin, how long each frame shows and how many frames it has.
 */
using System;
using Microsoft.Xna.Framework;

namespace TeldeVio.AnimatedSprite
{
    /// <summary>
    /// A helper class to connect a set of sprites
    /// </summary>
    public class SpriteStripDefinition
    {
        public Vector2 stripOffset;
        public Vector2 frameSize;
        /// <summary>
        /// Neither constructor sets radius, so it stays 0 unless assigned afterwards.
        /// </summary>
        public float radius;
        public Vector2 spriteCenter;
        public TimeSpan frameLife;
        public int totalFrameCount;

        public SpriteStripDefinition(Vector2 stripOffset, Vector2 frameSize, Vector2 spriteCenter,TimeSpan frameLife,int totalFrameCount)
        {
            this.stripOffset = stripOffset;
            this.frameSize = frameSize;
            this.spriteCenter = spriteCenter;
            this.frameLife = frameLife;
            this.totalFrameCount = totalFrameCount;
        }

        public SpriteStripDefinition()
        {
        }
    }
}
