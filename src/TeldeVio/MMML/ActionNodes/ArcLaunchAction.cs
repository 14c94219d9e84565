/*
 * Fires a fan of objects from one point. Run spreads numobjects launches evenly from the start
 * angle to the end angle and hands each one to the current World. Every launch gets the same
 * sprite strip and template, which are looked up by name from the resource loader on first use and
 * then cached. The value nodes are evaluated against the target, and position, speed,
 * acceleration, lifespan, tint and alpha are re-read for each launch.
 */
using System;
using TeldeVio.AnimatedSprite;
using TeldeVio.Engine;
using TeldeVio.Object;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace TeldeVio.MMML.ActionNodes
{
    class ArcLaunchAction : ActionNode
    {
        public Engine.OBJECTTYPE objectType;
        public string spriteStrip;
        private SpriteStripList _actualStrip = null;
        SpriteStripList actualSpriteStrip
        {
            get
            {
                if (_actualStrip == null)
                {
                    _actualStrip = ResourceLoader.current.strips.strips[spriteStrip];
                }
                return _actualStrip;
            }
        }

        public string template;
        private ObjectTemplate _objectTemplate;
        ObjectTemplate objectTemplate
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

        public ValueNode posX, posY;
        public ValueNode velocity;
        public ValueNode acceleration;
        public ValueNode lifespan;
        public ValueNode start;		// in degrees
        public ValueNode end;	// in degrees
        public ValueNode numobjects;
        public ValueNode TintRed;
        public ValueNode TintGreen;
        public ValueNode TintBlue;
        public ValueNode alpha;
                
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            float startValue = start.GetValue(target);
            float endValue = end.GetValue(target);
            float count = numobjects.GetValue(target);
            // This is the step between launches, chosen so the first shot lands on start and the
            // last on end. For example, start 0, end 90 and 4 objects give steps of 30: 0, 30, 60,
            // 90. With one object the divisor is zero, but the loop ends after the single launch
            // at start, before the step is used.
            float spread = (endValue - startValue) / (count - 1);

            // The shots are counted, so a zero spread or float steps that add up to just past end
            // neither repeat nor skip one.
            float angle = startValue;
            for (int i = 0; i < count; i++, angle += spread)
            {
                // The angle is converted from degrees to radians, and each tint channel is cast to
                // int and capped at 255.
                World.CurrentWorld.LaunchObject(objectType, actualSpriteStrip,
                    objectTemplate,
                    new Vector2(posX.GetValue(target), posY.GetValue(target)),
                    MathHelper.ToRadians(angle),
                    velocity.GetValue(target),
                    acceleration.GetValue(target), lifespan.GetValue(target),
                    new Color(Math.Min(255, (int)TintRed.GetValue(target)),
                        Math.Min(255, (int)TintGreen.GetValue(target)),
                        Math.Min(255, (int)TintBlue.GetValue(target))),
                        alpha.GetValue(target));
            }

            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
