/*
 * Attribute for a single property that carries a numeric lower and upper bound, both doubles. The
 * constructor stores them unchecked, so MinValue may exceed MaxValue.
 */
using System;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple =false)]
    internal class MinMaxValueAttribute : Attribute
    {
        public MinMaxValueAttribute(double minValue, double maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }
    }
}
