using System;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The inclusive range an int property takes in the property grid. IntegerEditor reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    internal sealed class IntRangeAttribute : Attribute
    {
        private readonly int min;
        private readonly int max;

        public IntRangeAttribute(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// The smallest value allowed.
        /// </summary>
        public int Min
        {
            get { return this.min; }
        }

        /// <summary>
        /// The largest value allowed.
        /// </summary>
        public int Max
        {
            get { return this.max; }
        }
    }
}
