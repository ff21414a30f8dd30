using System;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// Marks a property of the web control that the chart tab (PropertyTabType) lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    internal sealed class ChartPropertyAttribute : Attribute
    {
        private readonly bool isChartProperty;

        public ChartPropertyAttribute(bool isChartProperty)
        {
            this.isChartProperty = isChartProperty;
        }

        /// <summary>
        /// True when the property belongs on the chart tab.
        /// </summary>
        public bool IsChartProperty
        {
            get { return this.isChartProperty; }
        }
    }
}
