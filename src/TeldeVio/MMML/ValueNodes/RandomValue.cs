/*
 * Script variable $rand: a new value in [0, 1) on each call, drawn from one Random shared by all
 * instances and created by the first constructor call.
 */
using System;
using Microsoft.Xna.Framework;


namespace TeldeVio.MMML.ValueNodes
{
    class RandomValue : ValueNode
    {
        static Random rand;
        public RandomValue() {
            if (rand == null)
                rand = new Random();

            valueType = MMML.VALUE_TYPE.VARIABLE;
        }

        public override float GetValue(IMovableObject srcObject)
        {
            return (float)rand.NextDouble();
        }
    }
}
