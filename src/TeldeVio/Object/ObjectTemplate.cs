/*
 * Builds an ObjectTemplate from an objecttemplate XML element. It reads the name attribute, then
 * up to three action trees from the optional initaction, updateaction and dieaction sections. One
 * ActionListParser turns each section into a single base ActionNode, and a missing section leaves
 * its field null.
 */
using System;
using System.Xml.Linq;
using TeldeVio.MMML;
using TeldeVio.AnimatedSprite;

namespace TeldeVio.Object
{
    // ----------------------------------------------------------
    // ObjectTemplate
    // Stores metadata about object types, such as their init and
    // update ActionLists, sprite strip lists to use, etc.
    // ----------------------------------------------------------
    public class ObjectTemplate
    {
        public string name;
        public ActionNode initAction;
        public ActionNode updateAction;
        public ActionNode dieAction;

        /// <summary>
        /// Static loader
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        public static ObjectTemplate ParseXML(string sFilename)
        {
            XDocument xmlDoc = XDocument.Load(sFilename);
            // If the root has another name, list is null and the check in the overload below
            // throws NullReferenceException on oNode.Name.
            XElement list = xmlDoc.Element("objecttemplate");
            return ObjectTemplate.ParseXML(list);
        }
        public static ObjectTemplate ParseXML(XElement oNode)
        {
            // Checks elements passed in directly. The comparison uses the local name, so an XML
            // namespace does not affect it.
            if (oNode.Name.LocalName != "objecttemplate")
            {
                throw new Exception("Attempted to parse a non objecttemplate XML node!");
            }

            ObjectTemplate oTemplate = new ObjectTemplate();
            oTemplate.name = Util.GetAttributeValue(oNode, "name");

            // Create a helper
            TeldeVio.MMML.ActionListParser alp = new TeldeVio.MMML.ActionListParser();

            // Get the initalize action
            XElement initActionNode = oNode.Element("initaction");
            // Within each section only the first child named action is parsed; any further action
            // children are ignored.
            if(initActionNode != null)
            {
                oTemplate.initAction = alp.parseBaseActionNode(
                    initActionNode.Element("action")
                );
            }

            // Get the update action
            XElement updateActionNode = oNode.Element("updateaction");
            if (updateActionNode != null)
            {
                oTemplate.updateAction = alp.parseBaseActionNode(
                    updateActionNode.Element("action")
                );
            }

            // Get the die action
            XElement dieActionNode = oNode.Element("dieaction");
            if(dieActionNode != null)
            {
                oTemplate.dieAction = alp.parseBaseActionNode(
                    dieActionNode.Element("action")
                );
            }

            return oTemplate;
            
        }
    }
}
