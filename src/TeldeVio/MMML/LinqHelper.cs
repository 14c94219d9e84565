/*
 * Reads an XML attribute's value from an element, returning an empty string when the attribute is
 * absent.
 */
using System.Xml.Linq;

namespace TeldeVio.MMML
{
    public static class LinqHelper
    {
        public static string GetAttributeValue(XElement parent, string attributename)
        {
            if (parent.Attribute(attributename) != null)
                return parent.Attribute(attributename).Value;

            return "";
        }
    }

}
