/*
 * Loads each sound listed under a soundlist XML root through the given ContentManager. Each
 * SoundFX is keyed by its name attribute and gets the parsed instances count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace TeldeVio.Audio
{
    class SoundFXManager
    {
        public Dictionary<string, SoundFX> Sounds;

        public SoundFXManager()
        {
        }

        public static SoundFXManager ParseXML(string sFilename, ContentManager Content)
        {
            XDocument xmlDoc = XDocument.Load(sFilename);
            XElement xList = xmlDoc.Element("soundlist");

            SoundFXManager list = new SoundFXManager();

            // Load contents
            var sounds = xList.Elements("sound");
            // Count() walks the sound elements once to size the dictionary, and the foreach walks
            // them a second time.
            list.Sounds = new Dictionary<string, SoundFX>(sounds.Count());

            foreach (XElement s in sounds)
            {
                string name, contentname;
                int instances;
                name = Util.GetAttributeValue(s, "name");
                contentname = Util.GetAttributeValue(s, "contentname");
                instances = int.Parse(Util.GetAttributeValue(s, "instances"));

                // Load content
                list.Sounds.Add(name, new SoundFX(Content.Load<SoundEffect>(contentname), instances));
            }


            return list;
        }
    }
}
