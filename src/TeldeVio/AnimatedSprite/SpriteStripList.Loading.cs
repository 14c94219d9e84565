/*
 * Builds a SpriteStripList from a spritestriplist XML element: the name and texturename
 * attributes, then one SpriteStripDefinition per spritestrip child, kept in document order in
 * spriteStrips. Parsing never touches the texture itself. The Texture property fetches it from
 * ResourceLoader.current by TextureName on first read, so that table has to hold the name by then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.Engine;
using Microsoft.Xna.Framework;
using System.Xml.Linq;

namespace TeldeVio.AnimatedSprite
{
    public partial class SpriteStripList
    {
        /// <summary>
        /// The name of the texture for the spritestripes
        /// </summary>
        public string TextureName;

        /// <summary>
        /// The texture
        /// </summary>
        private Texture2D _texture;
        /// <summary>
        /// The first read looks TextureName up and caches the result in _texture; once cached,
        /// changing TextureName no longer affects what this returns.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                if(this._texture == null)
                {
                    this._texture = ResourceLoader.current.textures.textures[this.TextureName];
                }
                return this._texture;
            }
        }

        /// <summary>
        /// The name of the sprite strip list
        /// </summary>
        public string Name;

        /// <summary>
        /// Object loaders
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        public static SpriteStripList ParseXML(string sFilename)
        {
            XDocument xmlDoc = XDocument.Load(sFilename);
            XElement list = xmlDoc.Element("spritestriplist");
            return SpriteStripList.ParseXML(list);
        }
        public static SpriteStripList ParseXML(XElement xSpriteList)
        {
            SpriteStripList spriteList = new SpriteStripList();

            // Load meta-info on this list
            spriteList.Name = Util.GetAttributeValue(xSpriteList, "name");
            spriteList.TextureName = Util.GetAttributeValue(xSpriteList, "texturename");

            // Load list of spritestrips
            List<SpriteStripDefinition> sprites = new List<SpriteStripDefinition>();
            foreach (var n in xSpriteList.Elements("spritestrip"))
            {
                SpriteStripDefinition def = new SpriteStripDefinition();
                // framelife is in milliseconds, parsed with the invariant culture, so "100" gives
                // a 0.1 second TimeSpan. A missing attribute comes back as an empty string and
                // makes double.Parse throw FormatException.
                def.frameLife = Util.StringToTimeSpan(Util.GetAttributeValue(n, "framelife"));
                // Each vector attribute is written "x,y", so framesize="32,48" gives (32, 48).
                def.frameSize = Util.GetVector2FromXMLAttribute(n, "framesize");
                def.spriteCenter = Util.GetVector2FromXMLAttribute(n, "spritecenter");
                def.stripOffset = Util.GetVector2FromXMLAttribute(n, "stripoffset");
                def.totalFrameCount = int.Parse(Util.GetAttributeValue(n, "totalframecount"));

                // Parse the radius. In the case that a radius is not specified, default to 0
                string r = Util.GetAttributeValue(n, "radius");
                // radius is the only optional attribute here; absent or empty means 0.
                if (String.IsNullOrEmpty(r))
                {
                    def.radius = 0f;
                }
                else
                {
                    def.radius = float.Parse(r, CultureInfo.InvariantCulture);
                }
			 sprites.Add(def);
            }
            spriteList.spriteStrips = sprites.ToArray();
            return spriteList;
        }
    }
}
