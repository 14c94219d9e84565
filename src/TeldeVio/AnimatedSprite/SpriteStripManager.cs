/*
 * Builds the lookup of named sprite strip lists from an XML index file whose spritestrip elements
 * each give, in a path attribute, a separate strip list file to load.
 */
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

        public static SpriteStripManager ParseXML(string sFilename)
        {
            XDocument xmlDoc = XDocument.Load(sFilename);
            // The other format, with strip and stripdef elements inline, has the root strips.
            if (xmlDoc.Root.Name == "strips")
                return ParseXML(xmlDoc);
            XElement root =  xmlDoc.Element("spritestriplist");

            var spritestriplist = root.Elements("spritestrip");
            
            var stripManager = new SpriteStripManager();

            stripManager.strips = new Dictionary<string, SpriteStripList>(spritestriplist.Count());
                                   
            foreach (XElement spriteElement in spritestriplist)
            {
                var path = Util.GetAttributeValue(spriteElement, "path");                
                // Each referenced file is parsed in turn and keyed by the Name it declares, not by
                // its path; two files with the same Name make Dictionary.Add throw.
                var slist = SpriteStripList.ParseXML(path);
                stripManager.strips.Add(slist.Name, slist);
            }

            return stripManager;
        }
    }
}
