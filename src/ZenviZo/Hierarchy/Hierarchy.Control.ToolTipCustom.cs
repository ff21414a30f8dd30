/*
 * Exposes three groups of tooltip settings as expandable designer properties, each built around
 * the ChartEngine passed to its internal constructor. HierarchyToolTipForm keeps its Show and
 * ShowAlways flags and a custom ToolTipForm in its own fields. HierarchyToolTipNode forwards Show
 * to the engine's ShowNodeToolTip flag, and forwards box size, border color and transparency to a
 * TooltipStyle it creates itself. HierarchyToolTipNormal forwards Show to the engine's
 * ShowNormalToolTip flag and holds a WinForms ToolTip created along with the object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace ZenviZo.Hierarchy
{
    /// <summary>
	/// Hierarchy free implementation of custom tooltip.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class HierarchyToolTipForm
	{
		#region Properties
		ChartEngine engine;
		/// <summary>
		/// Null until a custom form is assigned through the Form property; nothing in this class
		/// creates one.
		/// </summary>
		internal ToolTipForm tooltipForm;
		/// <summary>
		/// Starts true to match the DefaultValue(true) on ShowAlways, so the designer treats an
		/// untouched object as unchanged and does not serialize the value.
		/// </summary>
		bool showAlways = true;
		bool show;
		#endregion
		#region Public Interface
		/// <summary>
		/// The ref modifier would only let the constructor reassign the caller's variable; the
		/// field keeps the engine reference as it was passed.
		/// </summary>
		internal HierarchyToolTipForm(ref ChartEngine engine) {this.engine = engine;}
		
		[Category("Hierarchy_Photo"),	
		DefaultValue(false),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Show tooltip form, when mouse is over node.")]
		public bool Show{get{return show;} set{show = value;}}

        [Category("Hierarchy_Photo"),	
		DefaultValue(true),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Show tooltip node, until mouse is over another node.")]
		public bool ShowAlways{get{return showAlways;} set{showAlways = value;}}		

        [Category("Hierarchy_Tools"),              
        DefaultValue(null),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter)),
        Description("Custom tooltip form derived from ToolTipForm. Assignable only from source code window.")]
        public ToolTipForm Form{get{return tooltipForm;} set{tooltipForm = value;}}
        #endregion
	}

    /// <summary>
    /// Hierarchy free implementation of custom tooltip node.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class HierarchyToolTipNode
    {
        #region Properties
        ChartEngine engine;
        bool showAlways;
        /// <summary>
        /// Created in the constructor so that Size, BorderColor and IsTransparent have a style to
        /// read and write from the start.
        /// </summary>
        internal TooltipStyle style;
        #endregion
        #region Public Interface
        internal HierarchyToolTipNode(ref ChartEngine engine)
        { this.engine = engine; style = new TooltipStyle();}

        [Category("Hierarchy_Photo"),
        DefaultValue(true),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Show tooltip form, when mouse is over node.")]
        public bool Show { get { return engine.ShowNodeToolTip; } set { engine.ShowNodeToolTip = value; } }

        [Category("Hierarchy_Photo"),
        DefaultValue(false),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Show tooltip node, until mouse is over another node.")]
        public bool ShowAlways { get { return showAlways; } set { showAlways = value; } }

        [Category("Settings"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Size of the tooltip box [50-500].")]
        public Size Size { get { return style.GetSize(); } set { style.SetSize(value); } }

        [Category("Settings"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Border color for the ToolTip.")]
        public Color BorderColor { get { return style.GetBorderColor(); } set { style.SetBorderColor(value); } }

        [Category("Custom Settings"),
        DefaultValue(false),
        Description("Whether the tooltip should be shown transparent or not. Effective when Node_BorderShapeList has Circle or when node has a transparent background (Node_BackgroundTypeList is None or a transparent image/transparent brush)."),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsTransparent { get { return style.GetTransparent(); } set { style.SetTransparent(value); } }
        #endregion
    }

    /// <summary>
	/// Hierarchy free implementation of normal tooltip.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class HierarchyToolTipNormal
	{
		#region Properties
		ChartEngine engine;		
		Boolean showAlways;
		/// <summary>
		/// Created when the object is built, so the ToolTip property starts non-null; assigning a
		/// different ToolTip replaces this instance.
		/// </summary>
		internal ToolTip toolTipControl = new ToolTip();
		#endregion
		#region Public Interface
		internal HierarchyToolTipNormal(ref ChartEngine engine) {this.engine = engine;}
		
		[Category("Hierarchy_Photo"),	
		DefaultValue(false),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Show normal tooltip, when mouse is over node.")]
		public bool Show{get{return engine.ShowNormalToolTip;} set{engine.ShowNormalToolTip = value;}}

		[Category("Hierarchy_Photo"),	
		DefaultValue(false),
        Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Show tooltip node, until mouse is over another node.")]
		public bool ShowAlways{get{return showAlways;} set{showAlways = value;}}

		[Category("Hierarchy_Tools"),              
        DefaultValue(null),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter)),
		Description("Normal tooltip settings.")]
		public ToolTip ToolTip{get{return toolTipControl;} set{toolTipControl = value;}}
        #endregion
	}
}
