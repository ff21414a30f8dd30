/*
 * Groups three tooltip settings objects, normal, node and form, each built from the same
 * ChartEngine. The designer attributes show each one as an expandable grid entry and save its
 * inner properties as content. NodeToolTip can only be read, while the other two can be replaced.
 */
using System.ComponentModel;

namespace ZenviZo.Hierarchy
{
[TypeConverter(typeof(ExpandableObjectConverter))]
public sealed class ToolTipSettings
{
	private ChartEngine chartEngine;
	internal HierarchyToolTipNormal normalToolTip;
	internal HierarchyToolTipNode nodeToolTip;
	internal ToolTipDrawer toolTipDrawer;
	internal HierarchyToolTipForm formToolTip;
	/// <summary>
	/// The tooltips receive a ref to this object's chartEngine field, not to the caller's variable,
	/// because the engine is copied into that field first.
	/// </summary>
	internal ToolTipSettings(ref ChartEngine engine)
		: base()
	{
		chartEngine = engine;
		normalToolTip = new HierarchyToolTipNormal(ref chartEngine);
		nodeToolTip = new HierarchyToolTipNode(ref chartEngine);
		formToolTip = new HierarchyToolTipForm(ref chartEngine);
	}

	[ParenthesizePropertyName(true), Browsable(true)]
	[Category("Hierarchy_Tools")]
	[Description("Settings for rich node-picture tooltip.")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[DefaultValue(null)]
	public HierarchyToolTipNode NodeToolTip
	{
		get
		{
			return nodeToolTip;
		}
	}

	[ParenthesizePropertyName(true), Browsable(true)]
	[Category("Hierarchy_Tools")]
	[Description("Settings for normal tooltip.")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[DefaultValue(null)]
	public HierarchyToolTipNormal NormalToolTip
	{
		get
		{
			return normalToolTip;
		}
		set
		{
			// Replaces the whole settings object; the setter does not check for null.
			normalToolTip = value;
		}
	}

	[ParenthesizePropertyName(true), Browsable(true)]
	[Category("Hierarchy_Tools")]
	[Description("Settings for custom form tooltip.")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	[DefaultValue(null)]
	public HierarchyToolTipForm FormToolTip
	{
		get
		{
			return formToolTip;
		}
		set
		{
			formToolTip = value;
		}
	}
}
}
