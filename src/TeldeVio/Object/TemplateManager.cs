/*
 * Loads each object template listed in an XML index whose objecttemplate elements each give the
 * path to a template file, and keys the templates by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.AnimatedSprite;
using TeldeVio.Engine;

namespace TeldeVio.Object
{
    public class TemplateManager
    {
        public Dictionary<string, ObjectTemplate> templates;

        public static TemplateManager ParseXML(string sFilename)
        {                          
            XDocument xmlDoc = XDocument.Load(sFilename);
            XElement root =  xmlDoc.Element("objecttemplatelist");
           
            var templateList = new TemplateManager();
            var objectlist = root.Elements("objecttemplate");
            templateList.templates = new Dictionary<string, ObjectTemplate>(objectlist.Count());            

            foreach (XElement templateElement in objectlist)
            {
                // The key is the name inside the template file, so two templates with the same
                // name make Dictionary.Add throw.
                var template = ObjectTemplate.ParseXML(Util.GetAttributeValue(templateElement, "path"));
                templateList.templates.Add(template.name, template);
            }

            return templateList;

        }
    }
}
