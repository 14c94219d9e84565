using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.Object;

namespace TeldeVio
{
    /// <summary>
    /// Specification class to allow back compat with MMML.
    /// Too much legacy code to rewrite only to have similar overlaos with Sprite that MMML uses.
    /// </summary>
    public class MovableSprite : Sprite, MMML.IMovableObject
    {
        /// <summary>
        /// Scalar speed, heading and acceleration drive the sprite. The inherited velocity vector
        /// is rebuilt from them, so a direct write is lost at the next heading or speed change, or
        /// any Update with nonzero acceleration.
        /// </summary>
        private float _objectAcceleration;
        private float _objectHeading;
        private float _objectVelocity;

        private Color _objectspritetint = Color.White;
        /// <summary>
        /// _objectspritetint starts as White, as Sprite's tint does, so alpha set before any tint
        /// is applied to White.
        /// </summary>
        private float _objectspritealpha = 1.0f;

        public MovableSprite()
        {

        }

        public MovableSprite(Texture2D texture, Rectangle? srcRect) : base(texture,srcRect)
        {
        }

        /// <summary>
        /// Velocity changes first and position then moves with the new velocity. Example: speed
        /// 100, acceleration 50, 0.5 s step gives speed 125 and a 62.5 pixel move. Age is updated
        /// last, so a sprite moves on the frame it expires.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            if (_objectAcceleration != 0) //only modify vectors if we need to.
            {
                _objectVelocity += _objectAcceleration * (float)gametime.ElapsedGameTime.TotalSeconds;
                readjustSpriteVelocity();
            }
            Vector2 update = new Vector2();
            Vector2.Multiply(ref velocity,
                (float)gametime.ElapsedGameTime.TotalSeconds, out update);
            Vector2.Add(ref position, ref update, out position);
            UpdateAge((float)gametime.ElapsedGameTime.TotalSeconds);
        }

        #region "IMovableObject Implementation"
        /// <summary>
        /// Free flags that can be used by any action... 
        /// </summary>
        public float flagf1
        {
            // Cleared by ResetFlags.
            get;
            set;
        }
        public float flagf2
        {
            get;
            set;
        }
        public int flagi1
        {
            get;
            set;
        }
        public int flagi2
        {
            get;
            set;
        }

        public int ObjectScore
        {
            get;
            set;
        }

        public float ObjectAcceleration
        {
            get
            {
                return _objectAcceleration;
            }
            set
            {
                _objectAcceleration = value;
            }
        }

        /// <summary>
        /// Resets ages, hit points, damage and the flags. Lifespan, heading, speed, tint and score
        /// are kept and must be set separately when an object is reused.
        /// </summary>
        public void ResetFlags()
        {
            flagf1 = 0.0f;
            flagf2 = 0.0f;
            flagi1 = 0;
            flagi2 = 0;
            ObjectAge = 0.0f;
            ObjectIterativeAge = 0.0f;
            ObjectHitpoints = 0;
            ObjectDamage = 0;
        }

        /// <summary>
        /// Units are seconds. With the default lifespan of 0, the first call deactivates the
        /// object, so ObjectLifespan must be set before the first Update.
        /// </summary>
        public void UpdateAge(float elaspedSeconds)
        {
            ObjectIterativeAge += elaspedSeconds;
            ObjectAge += elaspedSeconds;
            if (ObjectAge >= ObjectLifespan)
            {
                ObjectIsActive = false;
            }
        }

        /// <summary>
        /// Same IsActive flag the pool tests when drawing, updating and reclaiming.
        /// </summary>
        public bool ObjectIsActive
        {
            get
            {
                return IsActive;
            }
            set
            {
                IsActive = value;
            }
        }
        /// <summary>
        /// The sprites current heading
        /// </summary>
        public float ObjectHeading
        {
            get
            {
                return _objectHeading;
            }
            // Radians. Every set rebuilds the velocity vector.
            set
            {
                _objectHeading = value;
                readjustSpriteVelocity();
            }
        }
        /// <summary>
        /// The sprites current velocity (pixels per second)
        /// </summary>
        public float ObjectVelocity
        {
            get
            {
                return _objectVelocity;
            }
            set
            {
                _objectVelocity = value;
                readjustSpriteVelocity();
            }
        }

        /// <summary>
        /// Moves the sprite based on the velocity and heading (trajectory)
        /// </summary>
        private void readjustSpriteVelocity()
        {
            // Rebuilt from the radian heading and the scalar speed.
            velocity = Util.GetTrajectory(_objectHeading, ObjectVelocity);
        }
        /// <summary>
        /// This objects current position.
        /// </summary>
        public Vector2 ObjectPosition
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        /// <summary>
        /// The object's current amount of force willed onto another object until the object dies.
        /// </summary>
        public int ObjectDamage
        {
            get;
            set; 
        }
        /// <summary>
        /// The object's current amount of force it can inflict before dying, or the amount of
        /// time that an object has where decrease in time reduces the hitpoints and causes death.
        /// </summary>
        public int ObjectHitpoints
        {
            get;
            set;
        }
        /// <summary>
        /// the object's current target - bitmasked per team and enemies.
        /// </summary>
        public float ObjectTarget
        {
            get;
            set;
        }

        /// <summary>
        /// This objects current life remaining before deactivation.
        /// </summary>
        public float ObjectLifespan
        {
            get;
            set;
        }

        /// <summary>
        /// This objects current age with respect to its life.
        /// </summary>
        public float ObjectAge
        {
            get;
            set;
        }

        /// <summary>
        /// This objects repetitive cycle age.
        /// </summary>
        public float ObjectIterativeAge
        {
            get;
            set;
        }

        /// <summary>
        /// AnimatedSprite overrides this to map it onto the strip index.
        /// </summary>
        public virtual int ObjectSpriteAnimationIndex
        {
            get;
            set;
        }

        public Color ObjectSparkColor
        {
            get;
            set;
        }

        /// <summary>
        /// Tint of this object's sprite.
        /// </summary>
        public Color ObjectSpriteTint
        {
            get
            {
                return _objectspritetint;
            }
            set
            {
                // Recomputes tint as this colour times the current alpha.
                _objectspritetint = value;
                calculateTint();
            }
        }

        /// <summary>
        /// Alpha overlay of this object's sprite - will be multipliedd with tint.
        /// </summary>
        public float ObjectSpriteAlpha
        {
            get
            {
                return _objectspritealpha;
            }
            set
            {
                _objectspritealpha = value;
                calculateTint();
            }
        }

        /// <summary>
        /// Raw Scale of this object's sprite.
        /// </summary>
        public float ObjectSpriteScale
        {
            get
            {
                return scale;
            }
            // The same field Sprite.scale uses when drawing.
            set
            {
                scale = value;
            }
        }

        /// <summary>
        /// Color times float scales all four channels. Example: White with alpha 0.5 halves every
        /// channel, including alpha.
        /// </summary>
        private void calculateTint()
        {
            tint = _objectspritetint * _objectspritealpha;
        }
        /// <summary>
        /// Rotation of this object's sprite.
        /// </summary>
        public float ObjectSpriteRotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }
        #endregion
    }
}
