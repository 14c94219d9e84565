using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.Engine;

namespace TeldeVio.AnimatedSprite
{
    public partial class SpriteStripManager
    {
        public Dictionary<string, SpriteStripList> strips;

        /// <summary>
        /// Loads a list file whose spritestrip elements each name another strip file by their path
        /// attribute; strips are keyed by the name inside that file, so two strips with the same
        /// name make Add throw.
        /// </summary>
        public static SpriteStripManager ParseXML(string sFilename)
        {
            XDocument padDoc = XDocument.Load(sFilename);
            // The other format, with strip and stripdef elements inline, has the root strips.
            if (padDoc.Root.Name == "strips")
                return ParseXML(padDoc);
            XElement root =  padDoc.Element("spritestriplist");

            var spritestriplist = root.Elements("spritestrip");
            
            var sampleTextures = new SpriteStripManager();

            // Presized to the element count, which enumerates the elements once before the loop
            // enumerates them again.
            sampleTextures.strips = new Dictionary<string, SpriteStripList>(spritestriplist.Count());
                                   
            foreach (XElement spriteElement in spritestriplist)
            {
                var path = Util.GetAttributeValue(spriteElement, "path");                
                var slist = SpriteStripList.ParseXML(path);
                sampleTextures.strips.Add(slist.Name, slist);
            }

            return sampleTextures;
        }
    }
}
