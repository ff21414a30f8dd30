/*
 * Wraps a WinForms ToolStrip, adding one designer property, AvailableOnChart, that records whether
 * the strip belongs on the chart and shows or hides it to match.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
namespace ZenviZo.Hierarchy
{        
	/// <summary>
	/// Hierarchy free implementation of toolstrip.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter)), ToolboxItem(false)]
	public class HierarchyToolStrip : ToolStrip
	{
		#region Properties
		bool availableOnChart;
		#endregion
		#region Public Interface
		public HierarchyToolStrip() : base(){}

		[Category("Custom Settings"),
		ParenthesizePropertyName(true),
		Description("Whether the toolstrip should be visible on the chart."),
		DefaultValue(false),
		Editor(typeof(BooleanEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        RefreshProperties(RefreshProperties.Repaint)]
		public bool AvailableOnChart
		{
			get{return availableOnChart;}
			// Assigning Visible elsewhere leaves this flag unchanged, so the two agree only when
			// changes come through this setter.
			set{availableOnChart = value; this.Visible = value;}
		}
		#endregion
	}                                  
}
