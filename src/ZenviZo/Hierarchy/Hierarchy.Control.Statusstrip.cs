/*
 * Wraps a WinForms StatusStrip so that one designer property, AvailableOnChart, both records
 * whether the strip belongs on the chart and shows or hides it; the parameterless constructor adds
 * nothing to the base StatusStrip.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
namespace ZenviZo.Hierarchy
{
	/// <summary>
	/// Hierarchy free implementation of status-strip.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ToolboxItem(false)]
	public class HierarchyStatusStrip : StatusStrip
	{
		#region Properties
		bool availableOnChart;
		#endregion
		#region Public Interface
		public HierarchyStatusStrip() : base(){}

		[Category("Custom Settings"),
		ParenthesizePropertyName(true),
		Description("Whether the status-strip should be visible on the chart."),
		DefaultValue(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor(typeof(BooleanEditor), typeof(UITypeEditor)),
        RefreshProperties(RefreshProperties.Repaint)]
		public bool AvailableOnChart
		{
			get{return availableOnChart;}
			// Setting Visible directly does not update this flag, so the two stay in step only
			// through this setter.
			set{availableOnChart = value; this.Visible = value;}
		}
		#endregion
	}  
}
