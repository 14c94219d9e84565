/*
 * One arithmetic operator in a parsed expression. Its OPERATOR type makes the list folds in
 * ValueNode hold it and apply it to the running total with the next operand; read as a value on
 * its own, it gives 0.
 */
using System;
using Microsoft.Xna.Framework;


namespace TeldeVio.MMML.ValueNodes
{
    public class OperatorValue : ValueNode
    {
        public enum OPERATORTYPE { PLUS, MINUS, MULTIPLY, DIVIDE }        

        public OPERATORTYPE operatorType;

        /// <summary>
        /// Only the four characters the parser sends are accepted; any other throws.
        /// </summary>
        public OperatorValue(char sOperator) {
            this.valueType = VALUE_TYPE.OPERATOR;
            switch (sOperator)
            {
                case '+':
                    this.operatorType = OPERATORTYPE.PLUS;
                    break;
                case '-':
                    this.operatorType = OPERATORTYPE.MINUS;
                    break;
                case '*':
                    this.operatorType = OPERATORTYPE.MULTIPLY;
                    break;
                case '/':
                    this.operatorType = OPERATORTYPE.DIVIDE;
                    break;
                default:
                    throw new Exception("Unsupported Operator :" + sOperator);
            }
        }

        public override float RunOperator(float LeftValue, float RightValue)
        {
            
            switch (this.operatorType) 
            {
                case OPERATORTYPE.PLUS:
                    return LeftValue + RightValue;
                case OPERATORTYPE.MINUS:
                    return LeftValue - RightValue;
                case OPERATORTYPE.MULTIPLY:
                    return LeftValue * RightValue;
                case OPERATORTYPE.DIVIDE:
                    // Float division, so dividing by zero gives infinity or NaN instead of
                    // throwing: 6/0 is positive infinity.
                    return LeftValue / RightValue;
                default:
                    return 0;
            }
        }
    }
}
