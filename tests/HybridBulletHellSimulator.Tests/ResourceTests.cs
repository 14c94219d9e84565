/*
 * Unit tests for parsing and pooling that run without the phone host. They cover how
 * ObjectTemplate.ParseXML handles missing sections, the two XML layouts that
 * SpriteStripManager.ParseXML accepts, and how AnimatedSpritePool hands out, reclaims and expires
 * sprites, including running a template's update and die actions.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using TeldeVio.AnimatedSprite;
using TeldeVio.Engine;
using TeldeVio.Object;
using Xunit;

namespace HybridBulletHellSimulator.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void AbsentSectionsStayNull()
        {
            // Only an updateaction is given, so the init and die sections come back null rather
            // than empty. A root element other than objecttemplate must throw exactly
            // System.Exception, because xUnit's Throws does not accept subclasses.
            var template = ObjectTemplate.ParseXML(XElement.Parse(
                "<objecttemplate name='t'><updateaction><action><die/></action></updateaction></objecttemplate>"));
            Assert.Equal("t", template.name);
            Assert.Null(template.initAction);
            Assert.Null(template.dieAction);
            Assert.NotNull(template.updateAction);
            Assert.Throws<Exception>(() => ObjectTemplate.ParseXML(XElement.Parse("<template/>")));
        }
    }

    public class StripListTests
    {
        private static string Write(string xml)
        {
            // ParseXML takes a file path, not XML text, so each document is written to its own
            // temporary file first.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void IndexFormatLoadsEachListFile()
        {
            // This is the per-list layout: a spritestriplist named by its name attribute, with
            // framelife, framesize, spritecenter, stripoffset and totalframecount on each strip.
            // The second strip leaves out radius, which must read as 0.
            string list = Write(@"<spritestriplist name='ship' texturename='sprites'>
                <spritestrip framelife='100' framesize='32,16' spritecenter='16,8' stripoffset='0,64' totalframecount='3' radius='12'/>
                <spritestrip framelife='50' framesize='8,8' spritecenter='4,4' stripoffset='0,0' totalframecount='1'/>
                </spritestriplist>");
            // The index file holds only path references. The manager opens each referenced list
            // and keys it by that list's own name, "ship", not by the file name.
            var manager = SpriteStripManager.ParseXML(Write("<spritestriplist><spritestrip path='" + list + "'/></spritestriplist>"));

            SpriteStripList ship = manager.strips["ship"];
            Assert.Equal("sprites", ship.TextureName);
            // framelife is in milliseconds: 100 becomes a TimeSpan of 100 ms.
            Assert.Equal(TimeSpan.FromMilliseconds(100), ship.spriteStrips[0].frameLife);
            Assert.Equal(new Vector2(0, 64), ship.spriteStrips[0].stripOffset);
            Assert.Equal(12f, ship.spriteStrips[0].radius);
            Assert.Equal(0f, ship.spriteStrips[1].radius);
        }

        [Fact]
        public void InlineFormatKeepsStripdefOrder()
        {
            // In the inline layout, strips sit directly under the root, and the attributes on each
            // stripdef are named offset, center, life and count. The definitions must come out in
            // document order.
            var manager = SpriteStripManager.ParseXML(Write(@"<strips><strip name='bullet'>
                <stripdef offset='0,0' framesize='8,8' center='4,4' life='40' count='2' radius='3.5'/>
                <stripdef offset='16,0' framesize='8,8' center='4,4' life='80' count='4'/>
                </strip></strips>"));

            SpriteStripDefinition[] defs = manager.strips["bullet"].spriteStrips;
            Assert.Equal(2, defs.Length);
            Assert.Equal(TimeSpan.FromMilliseconds(40), defs[0].frameLife);
            Assert.Equal(3.5f, defs[0].radius);
            Assert.Equal(new Vector2(16, 0), defs[1].stripOffset);
            Assert.Equal(4, defs[1].totalFrameCount);
            Assert.Equal(0f, defs[1].radius);
        }
    }

    public class SpritePoolTests
    {
        [Fact]
        public void HandsOutFreeSpritesUntilExhausted()
        {
            // A pool of 2 never grows: once both sprites are out, the third request returns null.
            var pool = new AnimatedSpritePool(2);
            var first = pool.GetFreeSprite();
            var second = pool.GetFreeSprite();
            Assert.True(first.IsActive && second.IsActive);
            Assert.Null(pool.GetFreeSprite());

            pool.ReclaimSprite(first);
            Assert.False(first.IsActive);
            // A reclaimed sprite is inactive and is the next one handed out.
            Assert.Same(first, pool.GetFreeSprite());

            // Both sprites are out at this point, and ReclaimAll returns both to the free list.
            pool.ReclaimAll();
            Assert.Equal(2, pool.freeSprites.Count);
        }

        [Fact]
        public void UpdateReclaimsExpiredSpritesAndRunsTheirDieAction()
        {
            var strips = new SpriteStripList(1);
            strips.spriteStrips[0] = new SpriteStripDefinition(Vector2.Zero, new Vector2(8, 8), new Vector2(4, 4), TimeSpan.FromMilliseconds(100), 1);
            var template = ObjectTemplate.ParseXML(XElement.Parse(@"<objecttemplate name='t'>
                <updateaction><action><setflag flag='i1' value='$i1+1'/></action></updateaction>
                <dieaction><action><setflag flag='i2' value='1'/></action></dieaction></objecttemplate>"));
            var pool = new AnimatedSpritePool(1);
            var sprite = pool.GetFreeSprite();
            sprite.stripList = strips;
            sprite.behavior = template;
            // The lifespan is 0.1 s and each update advances 0.05 s, so the sprite survives the
            // first update and expires on the second. flagi1 reaching 2 shows the update action
            // ran on both updates, including the one on which the sprite expired. flagi2 at 1
            // shows the die action ran once before the sprite went back to the free list.
            sprite.ObjectLifespan = 0.1f;

            pool.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05)));
            Assert.True(sprite.IsActive);
            pool.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05)));
            Assert.False(sprite.IsActive);
            Assert.Equal(2, sprite.flagi1);
            Assert.Equal(1, sprite.flagi2);
            Assert.Single(pool.freeSprites);
        }
    }
}
