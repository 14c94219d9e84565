using System.Collections.Generic;
using System.Linq;
using TeldeVio.AnimatedSprite;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TeldeVio.Engine
{
    /// <summary>
    /// A pool of AnimatedSpritess. These may be activated and dectivated within 
    /// the pool at will to safe memory on instantiating new ones.
    /// </summary>
    public class AnimatedSpritePool
    {
        public AnimatedSprite.AnimatedSprite[] sprites;
        public Queue<AnimatedSprite.AnimatedSprite> freeSprites;

        /// <summary>
        /// Every sprite is allocated here and starts in the free queue. The pool never grows, so
        /// SpriteCount caps how many sprites can be active at once.
        /// </summary>
        public AnimatedSpritePool(int SpriteCount)
        {
            sprites = new AnimatedSprite.AnimatedSprite[SpriteCount];
            freeSprites = new Queue<AnimatedSprite.AnimatedSprite>(SpriteCount);
            for (int i = 0; i < SpriteCount; i++)
            {
                sprites[i] = new AnimatedSprite.AnimatedSprite();
                freeSprites.Enqueue(sprites[i]);
            }
        }

        /// <summary>
        /// Reclaims all actively running sprites back into this pool
        /// </summary>
        public void ReclaimAll()
        {
            // Only active sprites are enqueued, so free sprites are not queued a second time.
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].IsActive)
                {
                    ReclaimSprite(sprites[i]);
                }
            }
        }

        /// <summary>
        /// Reclaims an AnimatedSprite back into the pool
        /// </summary>
        /// <param name="target">AnimatedSprite to reclaim</param>
        public void ReclaimSprite(AnimatedSprite.AnimatedSprite target)
        {
            // Nothing stops a duplicate enqueue. Each checked-out sprite must be reclaimed exactly
            // once, or it will be handed out twice.
            target.IsActive = false;
            freeSprites.Enqueue(target);
        }

        /// <summary>
        /// Requests a free AnimatedSprite to use
        /// </summary>
        /// <returns></returns>
        public AnimatedSprite.AnimatedSprite GetFreeSprite()
        {
            // Returns null when every sprite is in use, and callers must handle that.
            // ObjectIsActive sets the same IsActive field the loops test.
            if (freeSprites.Count != 0)
            {
                AnimatedSprite.AnimatedSprite NewSprite = freeSprites.Dequeue();
                NewSprite.ObjectIsActive = true;
                return NewSprite;
            }
            return null;
        }

        /// <summary>
        /// Draws all the AnimatedSprites that are actively running from the pool.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch to draw all the AnimatedSprites</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].IsActive)
                {
                    sprites[i].Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Update all AnimatedSprites that are actively running from the pool.
        /// </summary>
        /// <param name="gameTime">current game time</param>
        public void Update(GameTime gameTime)
        {
            // Order matters here. Update moves and ages the sprite, which may end its lifespan.
            // The behaviour's update action then runs and may also deactivate it. Only after both
            // does the reclaim check run.
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i].IsActive)
                {
                    sprites[i].Update(gameTime);
                    if (sprites[i].behavior != null)
                    {
                        // updateAction is assumed non-null whenever behavior is set.
                        sprites[i].behavior.updateAction.Run(sprites[i], gameTime);
                    }
                    if (!sprites[i].IsActive)
                    {
                        // The sprite is already back in the free queue while dieAction runs, and
                        // that action gets a null GameTime. behavior is not cleared here.
                        ReclaimSprite(sprites[i]);
                        if (sprites[i].behavior != null && sprites[i].behavior.dieAction != null)
                        {
                            sprites[i].behavior.dieAction.Run(sprites[i], null);
                        }
                    }
                    
                }
            }
        }
    }
}
