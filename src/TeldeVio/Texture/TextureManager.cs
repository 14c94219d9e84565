/*
 * Reads an XML file rooted at texturelist and loads each texture element's content asset through
 * the ContentManager. Each texture is stored under the element's name attribute. The lookup name
 * is kept separate from the content name, so two names may point to one asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TeldeVio.Texture
{
    public class TextureManager
    {
        public Dictionary<string, Texture2D> textures;

        public static TextureManager ParseXML(string sFilename, ContentManager Content)
        {
            XDocument loadedData = XDocument.Load(sFilename);
            XElement textureList = loadedData.Element("texturelist");
            TextureManager retval = new TextureManager();

            var textureElements = textureList.Elements("texture");

            retval.textures = new Dictionary<string, Texture2D>(textureElements.Count());

            foreach (var textureElement in textureElements)
            {
                string name = Util.GetAttributeValue(textureElement, "name");
                string contentname = Util.GetAttributeValue(textureElement, "contentname");

                var tex = Content.Load<Texture2D>(contentname);
                // Add throws on a repeated name, which ends the load.
                retval.textures.Add(name, tex);
            }

            return retval;
        }
    }
}
