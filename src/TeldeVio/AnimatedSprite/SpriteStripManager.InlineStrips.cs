/*
 * Builds a SpriteStripManager from an XML document rooted at strips. Each strip element becomes a
 * named SpriteStripList, and each of its stripdef children becomes one SpriteStripDefinition in
 * document order. Util helpers turn attribute text into vectors, a TimeSpan and the frame count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace TeldeVio.AnimatedSprite
{
    /// <summary>
    /// Resource manager to load, parse, and use SpriteStrips (AnimatedSprite animations).
    /// </summary>
    public partial class SpriteStripManager
    {
        /// <summary>
        /// Loads a set of sprite strips from an XML source file.
        /// </summary>
        /// <param name="loadedData">Source XML document, with the root strips</param>
        /// <returns>The new SpriteStripManager for the resource class.</returns>
        private static SpriteStripManager ParseXML(XDocument loadedData)
        {
            // Element returns null when the root is not named strips, and the Elements call below
            // would then throw.
            XElement stripList = loadedData.Element("strips");

            SpriteStripManager retval = new SpriteStripManager();
            var stripElements = stripList.Elements("strip");

            retval.strips = new Dictionary<string, SpriteStripList>(stripElements.Count());

            foreach (var strip in stripElements)
            {
                string name = Util.GetAttributeValue(strip, "name");
                var stripset = strip.Elements("stripdef");

                SpriteStripList spriteList = new SpriteStripList(stripset.Count());
                // i counts from 1, so each definition lands at i - 1: the first stripdef goes to
                // index 0, the third to index 2.
                int i = 1;
                foreach (var single in stripset)
                {
                    Vector2 offset = Util.StringToPosVector(Util.GetAttributeValue(single, "offset"));
                    Vector2 framesize = Util.StringToPosVector(Util.GetAttributeValue(single, "framesize"));
                    Vector2 spritecenter = Util.StringToPosVector(Util.GetAttributeValue(single, "center"));
                    TimeSpan timetolive = Util.StringToTimeSpan(Util.GetAttributeValue(single, "life"));
                    // Int32.Parse throws if count is not an integer, which aborts the whole load.
                    int numframes = Int32.Parse(Util.GetAttributeValue(single, "count"));
                    // radius is optional, with 0.0f given as its default, and it is set after
                    // construction because the constructor takes no radius.
                    float radius = Util.GetValueOrDefault(single.Attribute("radius"), 0.0f);

                    spriteList.spriteStrips[i - 1] = new SpriteStripDefinition(offset, framesize, spritecenter, timetolive, numframes);
                    spriteList.spriteStrips[i - 1].radius = radius;
                    i++;
                }
                // Dictionary.Add throws ArgumentException on a repeated strip name, so names must
                // be unique in the file.
                retval.strips.Add(name, spriteList);
            }

            return retval;
        }
    }
}
