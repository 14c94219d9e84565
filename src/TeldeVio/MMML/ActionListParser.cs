/*
 * Turns MMML action XML into trees of ActionNode objects. ParseXML reads the actionlist root and
 * passes its action children to ParseActions, which converts each element through getActionNode.
 * An element named action becomes a plain ActionNode whose children go back through ParseActions;
 * any other name goes to the ParseActionNodes dispatcher, which builds the matching command node
 * from its attributes. The if, exif, ifflag, after and every commands also recurse into
 * ParseActions for their children, so nesting depth follows the XML. Numeric attribute text is
 * wrapped in ValueNode objects that are evaluated against a target when the action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TeldeVio.MMML.ActionNodes;
using TeldeVio.MMML.ValueNodes;
using Microsoft.Xna.Framework;

namespace TeldeVio.MMML
{
    /// <summary>
    /// Holds no state, so one instance can parse any number of files or elements. ObjectTemplate
    /// creates one and calls parseBaseActionNode directly.
    /// </summary>
    class ActionListParser
    {
        // -----------------------------------------------------
        // ParseXML
        //
        // Creates a new ActionList based on an XML file of a
        // specified filename by calling ParseActions.
        // -----------------------------------------------------
        public ActionList ParseXML(string filename)
        {
            XDocument doc = XDocument.Load(filename);
            // If the root element has another name, Element returns null and the Elements call
            // below throws NullReferenceException.
            XElement actionList = doc.Element("actionlist");

            ActionList list = new ActionList();
            // Only direct children named action are taken at the top level; other children of
            // actionlist are ignored here, while nested levels accept any element name.
            list.actions = ParseActions(actionList.Elements("action"));

            return list;
        }

        // -----------------------------------------------------
        // ParseActions
        //
        // Given a collection of action nodes, convert it into
        // an array of ActionNodes, using getActionNode. (usually called by ParseXML).
        // -----------------------------------------------------
        private ActionNode[] ParseActions(IEnumerable<XElement> xmlActions){
            // Keeps document order, so the array lists actions as they appear in the XML. An
            // element with an unrecognised name adds a null entry instead of being skipped.
            List<ActionNode> actions = new List<ActionNode>();
            foreach (XElement a in xmlActions)
            {
                actions.Add(getActionNode(a));
            }
            return actions.ToArray();
        }

        // ------------------------------------------------------
        // getActionNode
        //
        // Given an single action node, convert it into an ActionNode
        // by calling the Parse<ActionName> node. For base action nodes,
        // simply parse the actionlist contained within.
        // ------------------------------------------------------
        private ActionNode getActionNode(XElement xmlAction)
        {
            // The dispatch uses the local name, so a namespace on the element does not change
            // which branch is taken.
            switch(xmlAction.Name.LocalName)
            {
                case "action":
                    return this.parseBaseActionNode(xmlAction);
                default:
                    return ParseActionNodes(xmlAction);
            }
        }

        /// <summary>
        /// Parses base action node
        /// </summary>
        /// <param name="xmlAction"></param>
        /// <returns></returns>
        public ActionNode parseBaseActionNode(XElement xmlAction)
        {
            ActionNode node = new ActionNode();
            node.name = LinqHelper.GetAttributeValue(xmlAction, "name");
            // Every child element, whatever its name, is parsed as a nested action, so commands
            // and further action groups can be mixed. An action with no children gets an empty
            // array.
            node.actions = ParseActions(xmlAction.Elements());

            return node;
        }

        /// <summary>
        /// Parses ActionNodes
        /// </summary>
        /// <param name="actionNode"></param>
        /// <returns></returns>
        private ActionNode ParseActionNodes(XElement actionNode)
        {
            // Each case maps one XML element name to its parser, and matching is case-sensitive.
            // The four nodes that take no attributes (fadeonlifespan, rotationsyncheading, die,
            // dieonexit) are constructed directly.
            switch (actionNode.Name.LocalName)
            {
                case "every":
                    return ParseEveryAction(actionNode);
                case "setvelocity":
                    return ParseSetVelocityAction(actionNode);
                case "setheading":
                    return ParseSetHeadingAction(actionNode);
                case "addheading":
                    return ParseAddHeadingAction(actionNode);
                case "after":
                    return ParseAfterAction(actionNode);
                case "fadeonlifespan":
                    return new FadeOnLifespanAction();
                case "setcolor":
                    return ParseSetColorAction(actionNode);
                case "rotationsyncheading":
                    return new RotationSyncHeadingAction();
                case "ifflag":
                    return ParseIfFlagAction(actionNode);
                case "setflag":
                    return ParseSetFlagAction(actionNode);
                case "launchobject":
                    return ParseLaunchObject(actionNode);
                case "die":
                    return new DieAction();
                case "addrotation":
                    return ParseAddRotation(actionNode);
                case "firebullet":
                    return ParseFireBullet(actionNode);
                case "arclaunch":
                    return ParseArcLaunch(actionNode);
                case "sethitpoint":
                    return ParseSetHitPoint(actionNode);
                case "setrotation":
                    return ParseSetRotation(actionNode);
                case "dieonexit":
                    return new DieOnExitAction();
                case "if":
                    return ParseIfAction(actionNode);
                case "exif":
                    return ParseExIfAction(actionNode);
                case "playsound":
                    return ParsePlaySound(actionNode);
                case "rotaterate":
                    return ParseRotateRate(actionNode);
                case "setscore":
                    return ParseSetScoreAction(actionNode);
                case "setscale":
                    return ParseSetScaleAction(actionNode);
                case "setposition":
                    return ParseSetPositionAction(actionNode);
                case "setalpha":
                    return ParseSetAlphaAction(actionNode);
                case "setsparkcolor":
                    return ParseSetSparkColor(actionNode);
            }
            // Any name not listed falls through to a null result, which ParseActions stores in the
            // array as it is.
            return null;
                            
        }
        private ActionNode ParseSetSparkColor(XElement actionNode)
        {
			SetSparkColor action = new SetSparkColor();
            string color = Util.GetAttributeValue(actionNode, "color");
            // color needs three comma-separated parts in red, green, blue order, so "255,128,0"
            // gives Red 255, Green 128 and Blue 0. A missing attribute comes back empty, splits
            // into one part and makes color_s[1] throw IndexOutOfRangeException.
            string[] color_s = color.Split(',');
            action.Red = new ValueNode(ValueNode.parseValueString(color_s[0]));
            action.Green = new ValueNode(ValueNode.parseValueString(color_s[1]));
            action.Blue = new ValueNode(ValueNode.parseValueString(color_s[2]));
            return action;
        }
        /// <summary>
        /// This and the single-attribute setters around it wrap the attribute text in a ValueNode.
        /// GetValue is called with the target only when the action runs.
        /// </summary>
        private ActionNode ParseSetAlphaAction(XElement actionNode)
        {
            SetAlphaAction action = new SetAlphaAction();
            action.alpha = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "alpha")));
            return action;
        }
        private ActionNode ParseSetPositionAction(XElement actionNode)
        {
            SetPositionAction action = new SetPositionAction();
            // x and y are separate attributes here. launchobject, firebullet and arclaunch instead
            // take one comma-separated position.
            action.x = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "x")));
            action.y = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "y")));
            return action;
        }
        private ActionNode ParseSetScaleAction(XElement actionNode)
        {
            SetScaleAction action = new SetScaleAction();
            action.scale = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "scale")));
            return action;
        }
        private ActionNode ParseSetScoreAction(XElement actionNode)
        {
            SetScoreAction action = new SetScoreAction();
            action.score = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "score")));
            return action;
        }
        private ActionNode ParseRotateRate(XElement actionNode)
        {
            RotateRateAction action = new RotateRateAction();
            action.rotation = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "rotation")));
            return action;
        }
        private ActionNode ParsePlaySound(XElement actionNode)
        {
            PlaySoundAction action = new PlaySoundAction();
            // Only the sound name is stored; it is not checked against loaded sounds at parse
            // time.
            action.sound = Util.GetAttributeValue(actionNode, "sound");
            return action;
        }
        private ActionNode ParseExIfAction(XElement actionNode)
        {
            // Parsed exactly like if below: left and right operands, a comparetype and all child
            // elements as nested actions. Only the resulting node type differs.
            ExIfAction action = new ExIfAction();
            action.Left = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "left")));
            action.Right = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "right")));
            action.compareType = (COMPARISON_TYPE)Enum.Parse(typeof(COMPARISON_TYPE), Util.GetAttributeValue(actionNode, "comparetype"), true);
            action.actions = ParseActions(actionNode.Elements());
            return action;
        }
        private ActionNode ParseIfAction(XElement actionNode)
        {
            IfAction action = new IfAction();
            action.Left = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "left")));
            action.Right = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "right")));
            // Enum.Parse with ignoreCase true accepts comparetype in any letter case. A missing
            // attribute yields an empty string, which Enum.Parse rejects with ArgumentException.
            action.compareType = (COMPARISON_TYPE)Enum.Parse(typeof(COMPARISON_TYPE), Util.GetAttributeValue(actionNode, "comparetype"), true);
            // Every child element becomes a nested action, whatever its name.
            action.actions = ParseActions(actionNode.Elements());
            return action;
        }
        private ActionNode ParseSetRotation(XElement actionNode)
        {
            SetRotationAction action = new SetRotationAction();
            action.rotation = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "rotation")));
            return action;
        }
        private ActionNode ParseSetHitPoint(XElement actionNode)
        {
            SetHitPointAction action = new SetHitPointAction();
            action.hitpoint = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "hitpoint")));
            return action;
        }
        private ActionNode ParseArcLaunch(XElement actionNode)
        {
            ArcLaunchAction action = new ArcLaunchAction();
            string position = Util.GetAttributeValue(actionNode, "position");
            // position is "x,y", so "10,-5" gives posX from "10" and posY from "-5". Each part
            // goes through parseValueString on its own, and a value without a comma makes args[1]
            // throw IndexOutOfRangeException.
            string[] args = position.Split(',');
               
            // Convert the strings into enumeration values
            action.objectType = (TeldeVio.Engine.OBJECTTYPE)Enum.Parse(typeof(TeldeVio.Engine.OBJECTTYPE), Util.GetAttributeValue(actionNode, "type"), true);
            action.posX = new ValueNode(ValueNode.parseValueString(args[0]));
            action.posY = new ValueNode(ValueNode.parseValueString(args[1]));
            action.spriteStrip = Util.GetAttributeValue(actionNode, "spritestrip");
            action.template = Util.GetAttributeValue(actionNode, "template");
            action.lifespan = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "lifespan")));
            action.acceleration = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "acceleration")));
            action.velocity = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "velocity")));

            // Get alpha incase it is there, default to 1 if not
            string a = Util.GetAttributeValue(actionNode, "alpha");
            // An absent or empty alpha falls back to the literal "1.0"; a present value is handed
            // to the ValueNode constructor as written.
            if (!String.IsNullOrEmpty(a))
            {
                action.alpha = new ValueNode(a);
            }
            else
            {
                action.alpha = new ValueNode("1.0");
            }

            // start, end and numobjects are read only for arclaunch, which takes no heading
            // attribute.
            action.start = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "start")));
            action.end = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "end")));
            action.numobjects = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "numobjects")));

            // Get tints
            string color = Util.GetAttributeValue(actionNode, "color");
            // Without a color attribute each tint channel defaults to 255; with one, the three
            // parts are taken in red, green, blue order.
            if (!String.IsNullOrEmpty(color))
            {
                string[] colorargs = color.Split(',');
                action.TintRed = new ValueNode(ValueNode.parseValueString(colorargs[0]));
                action.TintGreen = new ValueNode(ValueNode.parseValueString(colorargs[1]));
                action.TintBlue = new ValueNode(ValueNode.parseValueString(colorargs[2]));
            }
            else
            {
                action.TintRed = new ValueNode("255");
                action.TintGreen = new ValueNode("255");
                action.TintBlue = new ValueNode("255");
            }

            return action;
        }
        /// <summary>
        /// Reads the same attributes as launchobject except type and alpha, with the same position
        /// format and tint defaults.
        /// </summary>
        private ActionNode ParseFireBullet(XElement actionNode)
        {
            FireBulletAction action = new FireBulletAction();
            string position = Util.GetAttributeValue(actionNode, "position");
            string[] args = position.Split(',');

            action.posX = new ValueNode(ValueNode.parseValueString(args[0]));
            action.posY = new ValueNode(ValueNode.parseValueString(args[1]));
            action.spriteStrip = Util.GetAttributeValue(actionNode, "spritestrip");
            action.template = Util.GetAttributeValue(actionNode, "template");
            action.lifespan = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "lifespan")));
            action.acceleration = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "acceleration")));
            action.heading = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "heading")));
            action.velocity = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "velocity")));

            // Get tints
            string color = Util.GetAttributeValue(actionNode, "color");
            if (!String.IsNullOrEmpty(color))
            {
                string[] colorargs = color.Split(',');
                action.TintRed = new ValueNode(ValueNode.parseValueString(colorargs[0]));
                action.TintGreen = new ValueNode(ValueNode.parseValueString(colorargs[1]));
                action.TintBlue = new ValueNode(ValueNode.parseValueString(colorargs[2]));
            }
            else
            {
                action.TintRed = new ValueNode("255");
                action.TintGreen = new ValueNode("255");
                action.TintBlue = new ValueNode("255");
            }

            return action;
        }

        private ActionNode ParseAddRotation(XElement actionNode)
        {
            AddRotationAction action = new AddRotationAction();
            action.rotation = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "rotation")));
            return action;
        }
        private ActionNode ParseLaunchObject(XElement actionNode)
        {
            LaunchObjectAction action = new LaunchObjectAction();
            
            // Convert the strings into enumeration values
            action.objectType = (TeldeVio.Engine.OBJECTTYPE)Enum.Parse(typeof(TeldeVio.Engine.OBJECTTYPE), Util.GetAttributeValue(actionNode, "type"), true);
            string position = Util.GetAttributeValue(actionNode, "position");
            string[] args = position.Split(',');

            action.posX = new ValueNode(ValueNode.parseValueString(args[0]));
            action.posY = new ValueNode(ValueNode.parseValueString(args[1]));
            action.spriteStrip = Util.GetAttributeValue(actionNode, "spritestrip");
            action.template = Util.GetAttributeValue(actionNode, "template");
            action.lifespan = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "lifespan")));
            action.acceleration = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "acceleration")));
            action.heading = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "heading")));
            action.velocity = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "velocity")));

            // Get alpha incase it is there, default to 1 if not
            string a = Util.GetAttributeValue(actionNode, "alpha");
            if (!String.IsNullOrEmpty(a))
            {
                action.alpha = new ValueNode(a);
            }
            else
            {
                action.alpha = new ValueNode("1.0");
            }         

            // Get tints
            string color = Util.GetAttributeValue(actionNode, "color");
            if (!String.IsNullOrEmpty(color))
            {
                string[] colorargs = color.Split(',');
                action.TintRed = new ValueNode(ValueNode.parseValueString(colorargs[0]));
                action.TintGreen = new ValueNode(ValueNode.parseValueString(colorargs[1]));
                action.TintBlue = new ValueNode(ValueNode.parseValueString(colorargs[2]));
            }
            else
            {
                action.TintRed = new ValueNode("255");
                action.TintGreen = new ValueNode("255");
                action.TintBlue = new ValueNode("255");
            }

            return action;
        }
        private ActionNode ParseSetFlagAction(XElement actionNode)
        {
            SetFlagAction action = new SetFlagAction();
            action.valueToSet = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "value")));
            // flag must be exactly f1, f2, i1 or i2. Anything else, including a missing attribute,
            // makes Util.GetFlagToCheckFromAttribute throw.
            action.flagToCheck = Util.GetFlagToCheckFromAttribute(actionNode, "flag");
            
            return action;
        }
        private ActionNode ParseIfFlagAction(XElement actionNode)
        {
            IfFlagAction action = new IfFlagAction();
            action.valueToCheck = new ValueNode(ValueNode.parseValueString(Util.GetAttributeValue(actionNode, "value")));
            // Same value and flag rules as setflag above; the child elements below become the
            // nested actions.
            action.flagToCheck = Util.GetFlagToCheckFromAttribute(actionNode, "flag");
            action.actions = ParseActions(actionNode.Elements());
            return action;
        }
        private ActionNode ParseSetColorAction(XElement actionNode)
        {
            SetColorAction action = new SetColorAction();
            string color = Util.GetAttributeValue(actionNode, "color");
            string[] args = color.Split(',');
            action.Red = new ValueNode(ValueNode.parseValueString(args[0]));
            action.Green = new ValueNode(ValueNode.parseValueString(args[1]));
            action.Blue = new ValueNode(ValueNode.parseValueString(args[2]));
            return action;
        }
        private ActionNode ParseAfterAction(XElement actionNode)
        {
            AfterAction action = new AfterAction();
            // Parsed the same way as every at the end of this class: a duration plus all child
            // elements as nested actions. Only the node type differs.
            action.duration = new ValueNode(ValueNode.parseValueString(LinqHelper.GetAttributeValue(actionNode, "duration")));
            action.actions = ParseActions(actionNode.Elements());
            return action;
        }

        private ActionNode ParseAddHeadingAction(XElement actionNode)
        {
            AddHeadingAction action = new AddHeadingAction();
            action.heading = new ValueNode(ValueNode.parseValueString(LinqHelper.GetAttributeValue(actionNode, "heading")));
            return action;
        }

        private ActionNode ParseSetVelocityAction(XElement actionNode)
        {
            SetVelocityAction action = new SetVelocityAction();
            action.Velocity = new ValueNode(ValueNode.parseValueString(LinqHelper.GetAttributeValue(actionNode, "velocity")));
            return action;
        }

        private ActionNode ParseSetHeadingAction(XElement actionNode)
        {
            SetHeadingAction action = new SetHeadingAction();
            action.Heading = new ValueNode(ValueNode.parseValueString(LinqHelper.GetAttributeValue(actionNode, "heading")));
            return action;
        }

        private ActionNode ParseEveryAction(XElement actionNode)
        {
            EveryAction action = new EveryAction();
            action.Duration = new ValueNode(ValueNode.parseValueString(LinqHelper.GetAttributeValue(actionNode, "duration")));
            action.actions = ParseActions(actionNode.Elements());
            return action;
        }

    }
}
