using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using System.Xml.Linq;
using TeldeVio.MMML.ActionNodes;

namespace TeldeVio
{
    /// <summary>
    /// Static helpers for random numbers, heading maths and reading XML attributes.
    /// </summary>
    class Util
    {

        // -------------------------------------------------
        // RandomBetween
        //
        // Returns a random value between min and max
        // using uniform distribution
        // -------------------------------------------------
        private static Random random = new Random();
        public static float RandomBetween(float min, float max)
        {
            // The result lies in [min, max); with min 2 and max 4, a draw of 0.5 gives 3.
            return min + (float)random.NextDouble() * (max - min);
        }
        public static int RandomBetween(int min, int max)
        {
            // The upper bound is exclusive: (0, 3) returns 0, 1 or 2.
            return random.Next(min, max);
        }

        // -------------------------------------------------
        // GetHeading
        //
        // Returns the heading a vector makes wrt the x axis,
        // accounting for the screen's downward y axis
        // -------------------------------------------------
        public static float GetHeading(Vector2 trajectory)
        {   
           // A zero vector normalises to NaN, so the heading for it is NaN.
           Vector2 nTrajectory = Vector2.Normalize(trajectory);
           // Y is negated to account for the screen's downward Y axis; the two negations together
           // give atan2(y, x), in radians.
           return (float)(-System.Math.Atan2(-nTrajectory.Y, nTrajectory.X));
        }

        public static float GetAngleBetweenVectors(Vector2 v1, Vector2 v2)
        {
           // Gives the heading from v1 toward v2.
           v2 -= v1;
           return GetHeading(v2);
        }

        // -------------------------------------------------
        // GetTrajectory
        //
        // Returns a trajectory vector such that when added
        // to the position will move an object with the
        // specified rotation and speed
        // -------------------------------------------------
        public static Vector2 GetTrajectory(float rotation, float speed)
        {
            // The rotation is in radians; rotation 0 with speed 5 gives (5, 0).
            Vector2 trajectory = new Vector2((float)System.Math.Cos(rotation), (float)System.Math.Sin(rotation));
            return trajectory * speed;
        }

        // -------------------------------------------------
        // GetAttributeValue
        //
        // Returns the value of an attribute of the X element
        // specified by parent that has attributename.
        // If attribute is not found, return an empty string
        // -------------------------------------------------
        public static string GetAttributeValue(XElement parent, string attributename)
        {
            if (parent.Attribute(attributename) != null)
            {
                return parent.Attribute(attributename).Value;
            }
            // A missing attribute gives an empty string, never null, which callers use as an
            // "absent" test.
            return "";
        }

        // --------------------------------------------------
        // GetVector2FromXMLAttribute
        //
        // Converts an attribute formatted as followed:
        //  attributeName="Vector1,Vector2"
        // into the respective Vector values
        // --------------------------------------------------
        public static Vector2 GetVector2FromXMLAttribute(XElement parent, string attributeName)
        {
            // Both parts are required; an empty or one-part value throws.
            return StringToPosVector(GetAttributeValue(parent, attributeName));
        }

        // --------------------------------------------------
        // StringToPosVector
        //
        // Converts a string formatted as "x,y" into a Vector2
        // --------------------------------------------------
        public static Vector2 StringToPosVector(string strText)
        {
            string[] args = strText.Split(',');
            return new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture));
        }

        // --------------------------------------------------
        // StringToTimeSpan
        //
        // Converts a frame life in milliseconds into a TimeSpan
        // --------------------------------------------------
        public static TimeSpan StringToTimeSpan(string strText)
        {
            return TimeSpan.FromMilliseconds(double.Parse(strText, CultureInfo.InvariantCulture));
        }

        // --------------------------------------------------
        // GetValueOrDefault
        //
        // Returns the attribute's value as a float, or the
        // default when the attribute is absent
        // --------------------------------------------------
        public static float GetValueOrDefault(XAttribute attribute, float defaultValue)
        {
            if (attribute == null)
            {
                return defaultValue;
            }
            return float.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        // --------------------------------------------------
        // GetColorFromXMLAttribute
        //
        // Converts an attribute formatted as followed:
        //  attributeName="R,G,B"
        // into the respective color values
        // --------------------------------------------------
        public static Color GetColorFromXMLAttribute(XElement parent, string attributeName)
        {
            string strText = GetAttributeValue(parent, attributeName);
            string[] args = strText.Split(',');
            // The values must be integers; decimals make int.Parse throw.
            return new Color(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]));
        }

        // -------------------------------------------------
        // GetFlagToCheckFromAttribute
        // 
        // Parses the attribute at AttributeName that it is 
        // f1, f2, i1, i2, or else throws an exception
        // -------------------------------------------------
        public static FlagToCheck GetFlagToCheckFromAttribute(XElement parent, string attributeName)
        {
            string strText = GetAttributeValue(parent, attributeName);
            // Matching is exact and case-sensitive; "F1" is rejected.
            switch (strText)
            {
                case "f1":
                    return FlagToCheck.Float1;
                case "f2":
                    return FlagToCheck.Float2;
                case "i1":
                    return FlagToCheck.Int1;
                case "i2":
                    return FlagToCheck.Int2;
            }

            // Unknown flag, throw
            throw new Exception("Invalid flag specified!");

        }
    }
}
