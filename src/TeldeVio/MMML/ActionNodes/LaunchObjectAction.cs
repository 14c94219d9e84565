using System;
using System.Linq;
using Microsoft.Xna.Framework;
using TeldeVio.Engine;
using TeldeVio.AnimatedSprite;
using TeldeVio.Object;
using TeldeVio.MMML.ValueNodes;

namespace TeldeVio.MMML.ActionNodes
{
    /// <summary>
    /// Spawns one new object through the current World, with its spawn values evaluated against the
    /// launching object.
    /// </summary>
    public class LaunchObjectAction : ActionNode
    {
        /// <summary>
        /// What type of object to launch. This is an Engine OBJECTTYPE enum value
        /// </summary>
        public OBJECTTYPE objectType;

        /// <summary>
        /// Name of the SpriteStripList this object will use for animations
        /// </summary>
        public string spriteStrip;
        private SpriteStripList _actualStrip;
        private SpriteStripList actualSpriteStrip
        {
            get
            {
                // The strip is resolved by name on first run and cached, so the name must be
                // present in ResourceLoader when the action first fires, not when it is parsed.
                if (this._actualStrip == null)
                {
                    this._actualStrip = ResourceLoader.current.strips.strips[this.spriteStrip];
                }
                
                return this._actualStrip;
            }
        }

        /// <summary>
        /// ObjectTemplate name
        /// </summary>
        public string template;
        private ObjectTemplate _objectTemplate;
        private ObjectTemplate objectTemplate
        {
            get
            {
                if(this._objectTemplate == null)
                {
                    // Cached the same way; an unknown template name throws on first run.
                    this._objectTemplate = ResourceLoader.current.templates.templates[this.template];
                }
                return this._objectTemplate;
            }
        }

        /// <summary>
        /// X position relative to this object to place the new object
        /// </summary>
        public ValueNode posX;

        /// <summary>
        /// Y position relative to this object to place the new object
        /// </summary>
        public ValueNode posY;

        /// <summary>
        /// Initial heading of the object
        /// </summary>
        public ValueNode heading;

        /// <summary>
        /// Initial velocity of the object
        /// </summary>
        public ValueNode velocity;

        /// <summary>
        /// Initial acceleration
        /// </summary>
        public ValueNode acceleration;

        /// <summary>
        /// How long the object should last
        /// </summary>
        public ValueNode lifespan;

        /// <summary>
        /// Color tints
        /// </summary>
        public ValueNode TintRed;
        public ValueNode TintGreen;
        public ValueNode TintBlue;
        public ValueNode alpha;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // All ValueNodes are evaluated again on every run, so random or flag-based values can
            // differ from one launch to the next.
            World.CurrentWorld.LaunchObject(
                this.objectType,
                this.actualSpriteStrip,
                this.objectTemplate,
                new Vector2(this.posX.GetValue(target), this.posY.GetValue(target)),
                MathHelper.ToRadians(this.heading.GetValue(target)),
                this.velocity.GetValue(target),
                this.acceleration.GetValue(target),
                this.lifespan.GetValue(target),
                new Color(Math.Min(255, (int)(this.TintRed.GetValue(target))), Math.Min(255, (int)(this.TintGreen.GetValue(target))), Math.Min(255, (int)(this.TintBlue.GetValue(target)))),
                this.alpha.GetValue(target)
            );
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
