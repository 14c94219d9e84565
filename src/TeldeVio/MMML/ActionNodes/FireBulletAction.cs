/*
 * An action node that launches one enemy bullet into World.CurrentWorld each time it runs.
 * Position, heading, speed, acceleration, lifespan and tint are evaluated from value nodes against
 * the firing object. The strip and template are named by strings, resolved on first use through
 * ResourceLoader.current, and then cached in private fields.
 */
using System;
using System.Linq;
using TeldeVio.MMML;
using Microsoft.Xna.Framework;
using TeldeVio.Engine;
using TeldeVio.AnimatedSprite;
using TeldeVio.Object;

namespace TeldeVio.MMML.ActionNodes
{
    class FireBulletAction : ActionNode
    {
        public string spriteStrip;
        private SpriteStripList _actualStrip;
        private SpriteStripList actualSpriteStrip
        {
            get
            {
                // The lookup runs once; later runs reuse the cached list without consulting the
                // loader again.
                if (_actualStrip == null)
                {
                    // The dictionary indexer throws KeyNotFoundException if no strip has this
                    // name, and the template lookup below behaves the same way.
                    _actualStrip = ResourceLoader.current.strips.strips[spriteStrip];
                }
                return _actualStrip;
            }
        }

        public string template;
        private ObjectTemplate _objectTemplate;
        private ObjectTemplate objectTemplate
        {
            get
            {
                if (_objectTemplate == null)
                {
                    _objectTemplate = ResourceLoader.current.templates.templates[template];
                }
                return _objectTemplate;
            }
        }

        public ValueNode posX;
        public ValueNode posY;
        public ValueNode heading;
        public ValueNode velocity;
        public ValueNode acceleration;
        public ValueNode lifespan;
        public ValueNode TintRed;
        public ValueNode TintGreen;
        public ValueNode TintBlue;

        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            // Heading is given in degrees and converted to radians. Each tint channel is capped at
            // 255 before the Color is built, so 300 becomes 255.
            World.CurrentWorld.LaunchObject(
                    OBJECTTYPE.ENEMY_BULLET,
                    actualSpriteStrip,
                    objectTemplate,
                    new Vector2(posX.GetValue(target), posY.GetValue(target)),
                    MathHelper.ToRadians(heading.GetValue(target)),
                    velocity.GetValue(target),
                    acceleration.GetValue(target),
                    lifespan.GetValue(target),
                    new Color(
                        Math.Min(255, (int)TintRed.GetValue(target)),
                        Math.Min(255, (int)TintGreen.GetValue(target)),
                        Math.Min(255, (int)TintBlue.GetValue(target))),
                        1.0f
                );
            // Reports CONTINUE regardless of what the launch did.
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
