/*
 * Parses and evaluates the arithmetic expressions that scripts use for numbers. parseValueString
 * turns a string into a flat list of nodes: numbers, operators, $ variables, and one nested node
 * per parenthesised group. Lists are evaluated strictly left to right with no precedence, so 2+3*4
 * gives 20, not 14. The list constructor folds a list with no variables into one static number at
 * parse time. A list holding a variable becomes a GROUP node and is recomputed against the source
 * object on every GetValue call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using TeldeVio.MMML.ValueNodes;
using TeldeVio.Engine;


namespace TeldeVio.MMML
{
    public class ValueNode
    {

        /// <summary>
        /// STATIC, GROUP or OPERATOR in this class; the variable subclasses set VARIABLE and
        /// override GetValue.
        /// </summary>
        public virtual VALUE_TYPE valueType { get; set; }
        public List<ValueNode> subValues;
        
        /// <summary>
        /// Holds the parsed or folded number for STATIC nodes, and stays 0 otherwise.
        /// </summary>
        private float Value { get; set; }
                                
        public ValueNode()
        {
        }
        
        /// <summary>
        /// Uses float.Parse with the invariant culture, so scripts write decimals with a dot
        /// whatever the phone's culture.
        /// </summary>
        public ValueNode(string sNumber) 
        {
            this.valueType = VALUE_TYPE.STATIC;
            this.Value = float.Parse(sNumber, CultureInfo.InvariantCulture);
        }
        
        public ValueNode(List<ValueNode> inputValues)
        {         
            //if all the values in this list are static, sum it.
            if(AreAllValuesStatic(inputValues)) {
                // A null source is passed because every entry here is a static number or an
                // operator, and neither reads the source. For example, (3+4) becomes one STATIC 7,
                // while ($rand*2) stays a GROUP.
                this.Value = this.CalculateSummedValues(inputValues, null);
                this.valueType = VALUE_TYPE.STATIC;
            } else {            
                this.subValues = inputValues;
                this.valueType = VALUE_TYPE.GROUP;
            }
        }
        
        public virtual float RunOperator(float LeftValue, float RightValue)
        {
            // The base node is not an operator, so this throws unless a subclass overrides it.
            throw new Exception("Not an operator!");
        }
        
        public virtual float GetValue(IMovableObject src)
        {
            // OPERATOR reads as 0, and GROUP reevaluates its children against src. STATIC, and any
            // type without its own case, returns the stored Value; subclasses with live values
            // override this method.
            switch (this.valueType)
            {
                case VALUE_TYPE.OPERATOR:
                    return 0;
                case VALUE_TYPE.GROUP:
                    return this.GetChildValues(src);
                case VALUE_TYPE.STATIC:
                default:
                    return this.Value;
            }
            
        }
                      
        private float GetChildValues(IMovableObject srcObject)
        {
            if (this.valueType != VALUE_TYPE.GROUP)
                return 0;
            
            return this.CalculateSummedValues(this.subValues, srcObject);            
        }
                
        private bool AreAllValuesStatic(List<ValueNode> lstValues)
        {
            // Operators count as static, so a list of numbers and operators folds; a variable or
            // an unfolded group keeps it a GROUP.
            for (var i = 0; i < lstValues.Count; i++)
            {   
                if ((lstValues[i].valueType!= VALUE_TYPE.STATIC) &&
                    (lstValues[i].valueType !=VALUE_TYPE.OPERATOR))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps a running total that starts at 0. An operand with no pending operator is added; an
        /// operator is held until the next operand and then applied. So [2, *, 3, +, 1] gives
        /// 0+2=2, 2*3=6, 6+1=7. Adjacent operands just add, a later operator replaces a held one,
        /// and a trailing operator is dropped. The do-while reads index 0 first, so an empty list
        /// throws.
        /// </summary>
        private float CalculateSummedValues(List<ValueNode> lstValues, IMovableObject srcObject)
        {
            var idx = 0;
            OperatorValue curOp = null;
            
            var retValue = 0.0f;

            do
            {
                var curValue = lstValues[idx];
                if (curValue.valueType == VALUE_TYPE.OPERATOR) {
                    curOp = (OperatorValue)curValue;
                    idx++;
                    continue;
                }

                if (curOp == null)
                {
                    retValue += curValue.GetValue(srcObject);
                    idx++;
                    continue;
                }

                retValue = curOp.RunOperator(retValue, curValue.GetValue(srcObject));
                curOp = null;
                idx++;
                continue;
                

            } while (idx < lstValues.Count);
            
                                         
            return retValue;
        }


        /// <summary>
        /// Same left-to-right fold as the List overload, over an array.
        /// </summary>
        private float CalculateSummedValues(ValueNode [] lstValues, IMovableObject srcObject)
        {
            var idx = 0;
            OperatorValue curOp = null;

            var retValue = 0.0f;

            do
            {
                var curValue = lstValues[idx];
                if (curValue.valueType == VALUE_TYPE.OPERATOR)
                {
                    curOp = (OperatorValue)curValue;
                    idx++;
                    continue;
                }

                if (curOp == null)
                {
                    retValue += curValue.GetValue(srcObject);
                    idx++;
                    continue;
                }

                retValue = curOp.RunOperator(retValue, curValue.GetValue(srcObject));
                curOp = null;
                idx++;
                continue;


            } while (idx < lstValues.Length);


            return retValue;
        }

        /// <summary>
        /// Needs a non-empty string, because the first character is read before any length check.
        /// </summary>
        public static List<ValueNode> parseValueString(string sValueString)
        {
            var valueStack = new Stack<List<ValueNode>>();
            var valueList = new List<ValueNode>();


            var idx = 0;
            var sbToken = new StringBuilder();
            
            do
            {
                var c = sValueString[idx];
                // Digits and dots build the current number; spaces are skipped without ending it,
                // so 1 2 reads as 12.
                if (Char.IsDigit(c) || c == '.') {
                    sbToken.Append(c);
                    idx++;
                    continue;
                }

                switch (c)
                {
                    case ' ':
                        idx++;
                        continue;
                    case '-':
                    case '*':
                    case '/':
                    case '+':

                        // A pending number is closed before the operator is added. A leading minus
                        // becomes an operator applied to the fold's starting 0, so -5 evaluates to
                        // -5.
                        if (sbToken.Length != 0)
                        {
                            valueList.Add(new ValueNode(sbToken.ToString()));
                            sbToken = new StringBuilder();
                        }

                        valueList.Add(new OperatorValue(c));
                        idx++;
                        continue;                       
                    // Reads the letters and digits after $ into the name; the first other
                    // character is left for the main loop to handle.
                    case '$':                            
                        idx++;
                        var sbVariable = new StringBuilder();
                        sbVariable.Append("$");
                        do
                        {
                            c = sValueString[idx];
                            if (Char.IsLetterOrDigit(c))
                            {
                                sbVariable.Append(c);
                                idx++;
                            }

                        } while (Char.IsLetterOrDigit(c) && idx < sValueString.Length);                                                
                        valueList.Add(DetermineVariableValueNode(sbVariable.ToString()));
                        continue;
                    case '(':
                        idx++;
                        // The outer list is saved, and a fresh list collects the group's contents.
                        valueStack.Push(valueList);
                        valueList = new List<ValueNode>();
                        continue;
                    case ')':
                        idx++;
                        if (sbToken.Length != 0)
                        {
                            valueList.Add(new ValueNode(sbToken.ToString()));
                            sbToken = new StringBuilder();
                        }
                        // The group becomes one node in the outer list; an unmatched ) makes Pop
                        // throw on the empty stack.
                        var subValues = valueStack.Pop();
                        subValues.Add(new ValueNode(valueList));
                        valueList = subValues;
                        continue;
                    default:
                        // Any other character, including a letter that does not follow $, stops
                        // parsing.
                        throw new Exception("Unsupported Token Found :" + c);
                }
            } while (idx < sValueString.Length);

            // Adds a number that runs to the end of the string.
            if (sbToken.Length != 0)            
                valueList.Add(new ValueNode(sbToken.ToString()));
            

            if (valueStack.Count != 0)
                throw new Exception("There's a missing ) some where in the equation!");

            // Returns the top-level list unfolded; passing it to the list constructor folds it or
            // makes it a group.
            return valueList;
                        
        }

        private static ValueNode DetermineVariableValueNode(string sVariableName)
        {
            // Names match regardless of case, so $SrcX works like $srcx; an unknown name throws.
            switch (sVariableName.ToLower())
            {
                case "$rand":
                    return new RandomValue();
                case "$f1":
                    return new FlagValue(ActionNodes.FlagToCheck.Float1);
                case "$f2":
                    return new FlagValue(ActionNodes.FlagToCheck.Float2);
                case "$i1":
                    return new FlagValue(ActionNodes.FlagToCheck.Int1);
                case "$i2":
                    return new FlagValue(ActionNodes.FlagToCheck.Int2);
                case "$srcx":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.PosX);
                case "$srcy":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.PosY);
                case "$srcrotation":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.Rotation);
                case "$srcheading":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.Heading);
                case "$srcacceleration":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.Acceleration);
                case "$srcvelocity":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.Velocity);
                case "$srchitpoints":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.HitPoints);
                case "$srcdamage":
                    return new SourceValue(SourceValue.REQUIRED_SOURCE_VALUE.Damage);
                case "$plyrangle":
                    return new PlayerAngleFromSource();
                case "$diff":
                    return new DifficultyValue();
                default:
                    throw new Exception("Unidentified variable name:" + sVariableName);
            }            
        }
    }
}
