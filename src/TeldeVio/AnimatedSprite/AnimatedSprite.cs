using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio;
using TeldeVio.MMML;
using TeldeVio.Object;

namespace TeldeVio.AnimatedSprite
{
    /// <summary>
    /// A overload for Sprites to add animations and state management for the object.
    /// </summary>
    public class AnimatedSprite :  MovableSprite
    {
        /// <summary>
        /// Template whose update and die actions the pool runs. Null means the sprite has no
        /// scripted behaviour.
        /// </summary>
        public ObjectTemplate behavior;

        #region "Animation Data"

        /// <summary>
        /// Strip of sprites to use as animations for this Sprite overlaod.
        /// </summary>
        private SpriteStripList _stripList;
        /// <summary>
        /// Assigning a list restarts at strip 0, frame 0. The list must hold at least one strip.
        /// lastFrameUpdate is not reset.
        /// </summary>
        public SpriteStripList stripList
        {
            set
            {
                _stripList = value;
                currentFrameIndex = 0;
                _currentStripIndex = 0;
                ResetSourceRect();
            }
            get { return _stripList; }
        }

        /// <summary>
        /// Currently selected animation from list of animations in stripList
        /// </summary>
        private int _currentStripIndex;

        /// <summary>
        /// Currently displayed frame within the selected animation
        /// </summary>
        public int currentFrameIndex;

        /// <summary>
        /// Setting the current index again is a no-op, so a running animation does not restart. A
        /// new index shows frame 0 only until the next Update: the zeroed timer advances it to
        /// frame 1 at once.
        /// </summary>
        public int currentStripIndex
        {
            set
            {
                if (value == _currentStripIndex) return;
                _currentStripIndex = value;
                currentFrameIndex = 0;
                srcRect = GetCurrentSourceRect();
                lastFrameUpdate = TimeSpan.Zero;
            }
            get { return _currentStripIndex; }
        }
        #endregion

        #region "Public Members"

        /// <summary>
        /// Recalculate the current source rect within the sprite animation set and 
        /// assigns it to the srcRect property.
        /// </summary>
        public void ResetSourceRect()
        {
            // Writes _srcRect directly, skipping the srcRect setter. size and spriteCenter
            // therefore keep their previous values.
            _srcRect = GetCurrentSourceRect();
        }

        /// <summary>
        /// Calculate the current Source Rect given the spriteList, selected strip, and 
        /// selected frame.
        /// </summary>
        /// <returns>The current source rect for the currently selected animation</returns>
        public Rectangle GetCurrentSourceRect()
        {
            // Frames sit left to right in one row. Example: offset (64,32), frame 16x16, frame 3
            // gives rectangle (112,32,16,16). This also copies the strip's radius onto the sprite.
            int x = (int)stripList.spriteStrips[_currentStripIndex].stripOffset.X
                + (int)(currentFrameIndex * stripList.spriteStrips[_currentStripIndex].frameSize.X);

            radius = stripList.spriteStrips[_currentStripIndex].radius;

            return new Rectangle(x, (int)stripList.spriteStrips[_currentStripIndex].stripOffset.Y,
                (int)stripList.spriteStrips[_currentStripIndex].frameSize.X,
                (int)stripList.spriteStrips[_currentStripIndex].frameSize.Y);
        }

        #endregion "Public Members"

        #region "Contructors"

        #endregion "Contructors"

        #region "Private Members
        private TimeSpan lastFrameUpdate = TimeSpan.Zero;
        #endregion "Private Members"

        #region "Sprite Overloads"
        /// <summary>
        /// Overlaoded Sprite Update() method to update the sprite's animations.
        /// </summary>
        /// <param name="gametime">GameTime to use for update</param>
        public override void Update(GameTime gametime)
        {
            // Countdown timer. Overshoot is discarded, so at most one frame advances per Update.
            // Example: frameLife 100 ms at 33 ms steps advances every 4th update, about every 133
            // ms.
            lastFrameUpdate -= gametime.ElapsedGameTime;

            if (lastFrameUpdate <= TimeSpan.Zero)
            {
                currentFrameIndex++;
                if (currentFrameIndex >= stripList.spriteStrips[_currentStripIndex].totalFrameCount)
                {
                    currentFrameIndex = 0;
                }
                srcRect = GetCurrentSourceRect();
                lastFrameUpdate = stripList.spriteStrips[_currentStripIndex].frameLife;
            }
            // MovableSprite.Update moves and ages the sprite.
            base.Update(gametime);
        }

        /// <summary>
        /// Overloaded Sprite Draw() method to use the animation spriteStrip.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch for the draw call</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Uses the strip's own spriteCenter as the origin, not the one Sprite computes from
            // size.
            spriteBatch.Draw(texture, position, srcRect, tint, rotation,
               stripList.spriteStrips[_currentStripIndex].spriteCenter, scale,
               spriteEffect, 0.0f);
        }

        #endregion "Sprite Overloads"


        #region "IMovableOverloads"

        /// <summary>
        /// Maps the script's animation index onto currentStripIndex, so the no-op and restart rules
        /// apply. No range check is made; an out-of-range index throws when the rectangle is
        /// computed.
        /// </summary>
        public override int ObjectSpriteAnimationIndex
        {
            get
            {
                return currentStripIndex;
            }
            set
            {
                currentStripIndex = value;
            }
        }

        #endregion

    }
}
