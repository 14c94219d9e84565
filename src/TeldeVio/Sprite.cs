using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.MMML;

namespace TeldeVio
{
    public class Sprite
    {
        #region "Properties"
        /// <summary>
        /// The texture that is being used to draw this sprite
        /// </summary>
        protected Texture2D _texture;

        #region "Vector Data"
        public Vector2 maxVelocity;
        public Vector2 acceleration;
        public Vector2 velocity;
        public Vector2 position;
        #endregion

        public float radius;
        public float rotation;
        public float scale = 1.0f;
        public bool IsActive;

        protected Rectangle? _srcRect = null;
        public Vector2 _size;
        public Vector2 spriteCenter;
        public SpriteEffects spriteEffect;
        public Color tint = Color.White;

        public virtual Texture2D texture        
        {
            get { return _texture; }
            set
            {
                _texture = value;
                ResetSpriteCenterAndSize();
            }
        }

        /// <summary>
        /// Setting texture or srcRect recomputes size and spriteCenter. A null srcRect means the
        /// whole texture is used, so texture must be set first.
        /// </summary>
        public virtual Rectangle? srcRect
        {
            get { return _srcRect; }
            set
            {
                _srcRect = value;
                ResetSpriteCenterAndSize();
            }
        }

        public virtual Vector2 size
        {
            get { return _size; }
            set { _size = value; }
        }

        public virtual void ResetSpriteCenterAndSize()
        {
            if (srcRect == null)
            {
                size = new Vector2(texture.Width, texture.Height); // immutable inside properties
            }
            else
            {
                size = new Vector2(srcRect.Value.Width, srcRect.Value.Height); // immutable inside properties
            }
            // The center is half the size: a 32x16 rectangle gives (16,8).
            spriteCenter = new Vector2(size.X / 2, size.Y / 2);
        }
        #endregion

        #region "Contructors"
        /// <summary>
        /// Construct a Sprite from scratch.
        /// </summary>
         public Sprite()
        {
        }

        /// <summary>
        /// Construct a Sprite from a texture.
        /// </summary>
        /// <param name="texture">The texture to use as the basis</param>
        /// <param name="srcRect">Source portion of the texture to use, or use the entire texture if null</param>
        public Sprite(Texture2D texture, Rectangle? srcRect)
        {
            // Texture is assigned first because the null-srcRect path reads texture.Width.
            this.texture = texture;
            this.srcRect = srcRect;
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Obtains the rectangle from this sprite to use in bounding box collision detection.
        /// </summary>
        /// <returns>Bounding BOx rectangle</returns>
        public Rectangle GetCollisionRect()
        {
            // Top-left corner at position less spriteCenter, the origin Draw uses. It ignores
            // rotation and scale.
            return new Rectangle((int)(position.X - spriteCenter.X), (int)(position.Y - spriteCenter.Y), (int)size.X, (int)size.Y);
        }

        public bool ContainsPoint(Vector2 posCheck)
        {
            // Strict comparison, so a point exactly radius away is outside. A radius of 0 never
            // contains any point.
            return (Vector2.Distance(position, posCheck) < radius);
        }

        public virtual void Update(GameTime gametime)
        {
            // Acceleration is added once per frame, not scaled by time, while velocity is per
            // second. MovableSprite overrides Update without calling base.
            velocity += acceleration;
            position += velocity * (float)gametime.ElapsedGameTime.TotalSeconds;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (srcRect != null)
                spriteBatch.Draw(texture, position, srcRect, tint, rotation, spriteCenter,
                  scale, spriteEffect, 0f);
            else
                spriteBatch.Draw(texture, position, null, tint, rotation, spriteCenter,
         scale, spriteEffect, 0f);
        }

        #endregion
    }
}
