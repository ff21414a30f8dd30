/*
 * Holds the settings and event-data objects that a hierarchy chart engine exposes for editing in
 * the Windows Forms designer and property grids. HierarchyNodes and HierarchyNode share the
 * engine's NodeControls dictionary. The indexer turns a node name into a handle string by scanning
 * NodeTable, then returns, or first creates, the HierarchyNode stored under that handle. The
 * numeric setters in HierarchyFont and HierarchyRange pass each value through
 * ChartEngine.EnsureRange and keep the old value when it is refused. Most other accessors simply
 * read or write a backing field, with a few creating their value on first read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Web;
using System.Diagnostics.CodeAnalysis;

namespace ZenviZo.Hierarchy
{
	/// <summary>
	/// Carries the affected node, its bounding rectangle, the mouse state and the hit item index to
	/// node-event handlers. The one-argument constructor leaves the mouse arguments null, NodeArea
	/// as an empty Rectangle and NodeItemIndex at its initial 13.
	/// </summary>
	public sealed class HierarchyEventArgs
	{
		internal TreeNode EventNode;

		private MouseEventArgs mouseEventArgs;

		/// <summary>
		/// Raw item index. EventNodeItem adds one to it before converting it to NodeItemType, so
		/// this value is offset by one from the enum value.
		/// </summary>
		internal int NodeItemIndex = 13;

		private Rectangle nodeArea;

		internal HierarchyEventArgs(TreeNode node)
		{
			this.EventNode = node;
		}

		/// <summary>
		/// Only code in this assembly can build these arguments, because both constructors are
		/// internal.
		/// </summary>
		internal HierarchyEventArgs(TreeNode node, Rectangle area, MouseEventArgs mouseArgs, int itemIndex)
		{
			this.EventNode = node;
			this.mouseEventArgs = mouseArgs;
			this.NodeItemIndex = itemIndex;
			this.nodeArea = area;
		}

		[Category("Hierarchy_Arguments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The affected node of the raised event.")]
		public TreeNode Node
		{
			get
			{
				return this.EventNode;
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The surrounding rectangle of the event raising node.")]
		[Category("Hierarchy_Arguments")]
		public Rectangle NodeArea
		{
			get
			{
				return this.nodeArea;
			}
		}

		[Description("Mouse event information of the raised event.")]
		[Category("Hierarchy_Arguments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public MouseEventArgs MouseEventArgs
		{
			get
			{
				return this.mouseEventArgs;
			}
		}

		[Category("Hierarchy_Arguments")]
		[Description("Node item (background, photo, tag, title, text lines) on which the node-event (click, right-click, mouse-enter or mouse-leave) has occured.")]
		public NodeItemType EventNodeItem
		{
			get
			{
				// The shift happens before the cast. Index 0 yields the NodeItemType with value 1,
				// and the initial 13 yields value 14. An enum cast does not check that the result
				// names a defined member.
				return (NodeItemType)(this.NodeItemIndex + 1);
			}
		}
	}

	/// <summary>
	/// Pairs a Font with a separate upper size limit. Nothing in this class applies the limit to
	/// the Font itself.
	/// </summary>
	public class HierarchyFont
	{
		private Font font;

		/// <summary>
		/// Starts at 50, the top of the accepted 5..50 range and the value DefaultValue reports to
		/// the designer.
		/// </summary>
		private int maximumSize = 50;

		public HierarchyFont()
		{
			// The default is an 8.25-point font whose family name comes from the string table.
			this.font = new Font(StringTable.GetString(1336515918), 8.25f);
		}

		public HierarchyFont(Font NewFont)
		{
			// Keeps the caller's Font reference as given, with no null check, so Font can start
			// out null.
			this.font = NewFont;
		}

		[DefaultValue(typeof(Font), "this.font")]
		public Font Font
		{
			get
			{
				return this.font;
			}
			set
			{
				this.font = value;
			}
		}

		[Category("Hierarchy_Font")]
		[DisplayName("MaximumSize[5-50]")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[DefaultValue(50)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[IntRange(5, 50)]
		[Description("Maximum font size on a scale of [5-50].")]
		public int MaximumSize
		{
			get
			{
				return this.maximumSize;
			}
			// The value is checked against 5..50 by ChartEngine.EnsureRange. A rejected value returns early
			// and keeps the previous limit, so maximumSize never leaves that range through this
			// setter.
			set
			{
				if (!ChartEngine.EnsureRange(StringTable.GetString(1336510033), value, 5, 50))
				{
					return;
				}
				this.maximumSize = value;
			}
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ToolboxItem(false)]
	public class HierarchyMenuStrip : ContextMenuStrip
	{
		private bool availableOnChart;

		/// <summary>
		/// Starts as Right to match its DefaultValue. MouseButtons is a flags enum, so combinations
		/// or None are stored as given.
		/// </summary>
		private MouseButtons button4MouseAction = MouseButtons.Right;

		public HierarchyMenuStrip()
		{
		}

		[Editor(typeof(BooleanEditor), typeof(UITypeEditor))]
		[DefaultValue(false)]
		[Category("Custom Settings")]
		[Description("Whether the menu should be made visible on a user action.")]
		[ParenthesizePropertyName(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool AvailableOnChart
		{
			get
			{
				return this.availableOnChart;
			}
			set
			{
				// The flag is stored, Visible is set to it, and then Hide is called. As a result,
				// assigning this property never leaves the menu open, even when true is assigned.
				this.availableOnChart = value;
				this.Visible = value;
				this.Hide();
			}
		}

		[ParenthesizePropertyName(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Description("User action that should invoke the menu.")]
		[DefaultValue(typeof(MouseButtons), "Right")]
		[Category("Custom Settings")]
		public MouseButtons Button4MouseAction
		{
			get
			{
				return this.button4MouseAction;
			}
			set
			{
				this.button4MouseAction = value;
			}
		}
	}

	/// <summary>
	/// Per-node settings, created lazily by HierarchyNodes and kept in the engine's NodeControls dictionary
	/// under the node handle.
	/// </summary>
	[Serializable]
	public class HierarchyNode
	{
		/// <summary>
		/// Engine the node belongs to. The Control setter reaches HostedCharts through it.
		/// </summary>
		private ChartEngine engine;

		/// <summary>
		/// Internal, so code in this assembly can assign it directly. Doing so bypasses the
		/// setter's removal of the previous control from HostedCharts[0].
		/// </summary>
		internal Control m_Control;

		internal int m_iTransparency4Ctrl;

		internal bool m_bControlNode;

		/// <summary>
		/// Null until BackgroundType is assigned. DefaultValue(null) tells the designer that null
		/// is the unset value.
		/// </summary>
		internal Nullable<BackgroundType> m_enBGType = default(Nullable<BackgroundType>);

		internal Image m_imgBGImage;

		/// <summary>
		/// Stays null until BackgroundBrush is first read, which creates it.
		/// </summary>
		internal HierarchyBrush m_hbBrush4BG;

		internal HierarchyBrush m_hbBrush4TagBG;

		private BackgroundTemplate backgroundStock;

		private object m_objNodeData;

		/// <summary>
		/// The engine is passed by ref, but only its current reference is copied into the field.
		/// Later reassignment of the caller's variable does not reach this instance.
		/// </summary>
		internal HierarchyNode(ref ChartEngine engine)
		{
			this.engine = engine;
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[DefaultValue(null)]
		[Description("Control or container control associated with the hierarchy node.")]
		[Category("Hierarchy_Node")]
		public Control Control
		{
			get
			{
				return this.m_Control;
			}
			// Before replacing the control, detaches the old one from HostedCharts[0]. Otherwise it would
			// stay in that control collection after it is no longer the node's control. This is
			// skipped when there is no previous control or HostedCharts is empty.
			set
			{
				if (this.m_Control != null && this.engine.HostedCharts.Count > 0)
				{
					if (this.engine.HostedCharts[0].Controls.Contains(this.m_Control))
					{
						this.engine.HostedCharts[0].Controls.Remove(this.m_Control);
					}
				}
				this.m_Control = value;
			}
		}

		[IntRange(0, 255)]
		[Description("Transparecy of Control [0-255], value 0 means full transparency and 255 means opaque.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Category("Hierarchy_Color")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[DefaultValue(0)]
		public int ControlTransparency
		{
			get
			{
				return this.m_iTransparency4Ctrl;
			}
			set
			{
				// Stored without a range check, unlike the HierarchyRange setters. Values outside
				// the 0..255 declared by IntRange are therefore kept as given.
				this.m_iTransparency4Ctrl = value;
			}
		}

		[Description("Whether or not node (photo and text) should be drawn with the control.")]
		[DefaultValue(false)]
		[Category("Hierarchy_Node")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Editor(typeof(BooleanEditor), typeof(UITypeEditor))]
		public bool ControlNode
		{
			get
			{
				return this.m_bControlNode;
			}
			set
			{
				this.m_bControlNode = value;
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Node background type")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Category("Hierarchy_Appearance")]
		[DefaultValue(null)]
		public Nullable<BackgroundType> BackgroundType
		{
			get
			{
				return this.m_enBGType;
			}
			set
			{
				this.m_enBGType = value;
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Category("Hierarchy_Photo")]
		[DefaultValue(null)]
		[Description("The node background image, in case BackgroundType is Image")]
		public Image BackgroundImage
		{
			get
			{
				return this.m_imgBGImage;
			}
			set
			{
				this.m_imgBGImage = value;
			}
		}

		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Brush for node background. Also select Background property as Brush.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Category("Hierarchy_Brush")]
		public HierarchyBrush BackgroundBrush
		{
			get
			{
				// The first read creates a brush from ChartDefaults.BackgroundColor and keeps it.
				// With no setter, callers change this one instance in place, and Content
				// serialization saves its members rather than replacing the reference.
				if (this.m_hbBrush4BG == null)
				{
					this.m_hbBrush4BG = new HierarchyBrush(ChartDefaults.BackgroundColor);
				}
				return this.m_hbBrush4BG;
			}
		}

		[Category("Hierarchy_Brush")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[DefaultValue(null)]
		[Description("Brush for node's tag  background.")]
		public HierarchyBrush BackgroundBrush4Tag
		{
			get
			{
				if (this.m_hbBrush4TagBG == null)
				{
					// Same lazy creation as BackgroundBrush, but seeded with
					// ChartDefaults.ConnectorColor.
					this.m_hbBrush4TagBG = new HierarchyBrush(ChartDefaults.ConnectorColor);
				}
				return this.m_hbBrush4TagBG;
			}
		}

		[Category("Hierarchy_Background")]
		[Description("Node backround template.")]
		[DefaultValue(typeof(BackgroundTemplate), "None")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public BackgroundTemplate BackgroundStock
		{
			get
			{
				return this.backgroundStock;
			}
			set
			{
				this.backgroundStock = value;
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Description("Hierarchy node-specific data that can be retrieved later by name.")]
		[DefaultValue(null)]
		[Category("Hierarchy_Data")]
		public object NodeData
		{
			get
			{
				return this.m_objNodeData;
			}
			set
			{
				// Any object is accepted and kept by reference. Nothing here copies or checks it.
				this.m_objNodeData = value;
			}
		}
	}

	/// <summary>
	/// Name-based access to per-node settings stored in engine.NodeControls, keyed by the node handle as a
	/// string.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class HierarchyNodes
	{
		/// <summary>
		/// Shared engine whose NodeTable supplies name-to-handle lookups and whose NodeControls
		/// holds one HierarchyNode per handle string.
		/// </summary>
		private ChartEngine engine;

		internal HierarchyNodes(ref ChartEngine engine)
		{
			this.engine = engine;
		}

		[Description("Gets the HierarchyNode with the specified node name.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Category("Hierarchy_Node")]
		[DefaultValue(null)]
		public HierarchyNode this[string name]
		{
			// Never returns null. A missing entry is created and stored on first read, so later
			// reads with the same name return the same instance. Reading alone therefore grows NodeControls.
			// A name that matches no node gets fresh settings that are not stored.
			get
			{
				string handle = this.FindNodeHandle(name);
				// An empty handle is FindNodeHandle's not-found result, since a successful match
				// always yields the handle's text form.
				if (handle.Length == 0)
				{
					// Unstored instance. Changes made to it are lost, and the next read for the
					// same unknown name returns another fresh one.
					return new HierarchyNode(ref this.engine);
				}
				// Creation happens once per handle. Checking first keeps existing settings for the
				// handle instead of replacing them.
				if (!this.engine.NodeControls.ContainsKey(handle))
				{
					this.engine.NodeControls.Add(handle, new HierarchyNode(ref this.engine));
				}
				return this.engine.NodeControls[handle];
			}
		}

		/// <summary>
		/// Scans NodeTable in its own order and returns the handle of the first node whose Name matches.
		/// Duplicate names resolve to that first match only. When NodeTable is null or nothing matches,
		/// the initial value is returned unchanged.
		/// </summary>
		internal string FindNodeHandle(string name)
		{
			string handle = string.Empty;
			if (this.engine.NodeTable != null)
			{
				foreach (DrawnNode current in this.engine.NodeTable.Values)
				{
					// Uses == string equality, which is ordinal and case-sensitive. "Root"
					// therefore does not match "root".
					if (current.Node.Name == name)
					{
						// The handle's ToString form is the same key form the indexer uses for
						// NodeControls.
						handle = current.Node.Handle.ToString();
						break;
					}
				}
			}
			return handle;
		}

		public void Clear()
		{
			// Drops every stored per-node setting. Later indexer reads create fresh defaults for
			// each name.
			this.engine.NodeControls.Clear();
		}
	}

	/// <summary>
	/// Limits for resizing and positioning the chart, as a minimum and a maximum for each of width,
	/// height, left and top. The starting values are 50..1200 wide, 50..900 high, and 0..600 for
	/// both left and top.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class HierarchyRange
	{
		internal int minimumWidthValue = 50;

		internal int minimumHeightValue = 50;

		internal int maximumWidthValue = 1200;

		internal int maximumHeightValue = 900;

		/// <summary>
		/// Left and top minimums start at 0 by field default. Their accepted range of -500..500
		/// allows negative positions.
		/// </summary>
		internal int minimumLeftValue;

		internal int minimumTopValue;

		/// <summary>
		/// Both position maximums start at 600, inside their accepted 5..1200 range.
		/// </summary>
		internal int maximumLeftValue = 600;

		internal int maximumTopValue = 600;

		public HierarchyRange()
		{
		}

		[Description("Minimum alllowed width of the chart on resize.")]
		[DefaultValue(50)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[IntRange(5, 500)]
		[DisplayName("MinimumWidth[5-500]")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[Category("Hierarchy_Resize")]
		public int MinimumWidth
		{
			get
			{
				return this.minimumWidthValue;
			}
			// Every setter in this class checks the value against its own range through
			// ChartEngine.EnsureRange and silently keeps the old value when the check fails. Minimum and
			// maximum are not checked against each other, so a minimum larger than its maximum is
			// accepted.
			set
			{
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516519), value, 5, 500))
				{
					this.minimumWidthValue = value;
				}
			}
		}

		[Category("Hierarchy_Resize")]
		[DefaultValue(50)]
		[Description("Minimum alllowed height of the chart on resize.")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[IntRange(5, 500)]
		[DisplayName("MinimumHeight[5-500]")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public int MinimumHeight
		{
			get
			{
				return this.minimumHeightValue;
			}
			set
			{
				// Uses the same 5..500 range as MinimumWidth. A refused value leaves the initial
				// 50, or the last accepted value, in place.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516528), value, 5, 500))
				{
					this.minimumHeightValue = value;
				}
			}
		}

		[DisplayName("MaximumWidth[200-1200]")]
		[DefaultValue(1200)]
		[Description("Maximum alllowed width of the chart on resize.")]
		[IntRange(200, 1200)]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[Category("Hierarchy_Resize")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public int MaximumWidth
		{
			get
			{
				return this.maximumWidthValue;
			}
			set
			{
				// Example: with MinimumWidth set to 500, assigning 200 here is accepted too,
				// leaving the minimum above the maximum.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516508), value, 200, 1200))
				{
					this.maximumWidthValue = value;
				}
			}
		}

		[Category("Hierarchy_Resize")]
		[DisplayName("MaximumHeight[200-1200]")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[IntRange(200, 1200)]
		[Description("Maximum alllowed height of the chart on resize.")]
		[DefaultValue(900)]
		public int MaximumHeight
		{
			get
			{
				return this.maximumHeightValue;
			}
			set
			{
				// The initial 900 lies inside the 200..1200 range this setter checks, so the
				// starting value is one it would also accept.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516457), value, 200, 1200))
				{
					this.maximumHeightValue = value;
				}
			}
		}

		[Category("Hierarchy_Resize")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[Description("Minimum alllowed left of the chart on resize.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[IntRange(-500, 500)]
		[DefaultValue(0)]
		[DisplayName("MinimumLeft[-500-500]")]
		public int MinimumLeft
		{
			get
			{
				return this.minimumLeftValue;
			}
			set
			{
				// Negative values down to -500 can pass here, whereas the matching maximum has a
				// lower bound of 5.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516469), value, -500, 500))
				{
					this.minimumLeftValue = value;
				}
			}
		}

		[Description("Minimum alllowed top of the chart on resize.")]
		[Category("Hierarchy_Resize")]
		[IntRange(-500, 500)]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[DisplayName("MinimumTop[-500-500]")]
		[DefaultValue(0)]
		public int MinimumTop
		{
			get
			{
				return this.minimumTopValue;
			}
			set
			{
				// Same -500..500 check as MinimumLeft. Nothing ties it to MaximumTop.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516423), value, -500, 500))
				{
					this.minimumTopValue = value;
				}
			}
		}

		[DefaultValue(600)]
		[DisplayName("MaximumLeft[5-1200]")]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[IntRange(5, 1200)]
		[Description("Maximum alllowed left of the chart on resize.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Category("Hierarchy_Resize")]
		public int MaximumLeft
		{
			get
			{
				return this.maximumLeftValue;
			}
			set
			{
				// The MinimumLeft and MaximumLeft ranges overlap on 5..500. Assigning MinimumLeft
				// = 400 and then MaximumLeft = 100 keeps both values.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516438), value, 5, 1200))
				{
					this.maximumLeftValue = value;
				}
			}
		}

		[IntRange(5, 1200)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[Editor(typeof(IntegerEditor), typeof(UITypeEditor))]
		[Category("Hierarchy_Resize")]
		[DefaultValue(600)]
		[DisplayName("MaximumTop[5-1200]")]
		[Description("Maximum alllowed top of the chart on resize.")]
		public int MaximumTop
		{
			get
			{
				return this.maximumTopValue;
			}
			set
			{
				// Same 5..1200 check as MaximumLeft. With MinimumTop at 500, a MaximumTop of 5 is
				// still stored.
				if (ChartEngine.EnsureRange(StringTable.GetString(1336516384), value, 5, 1200))
				{
					this.maximumTopValue = value;
				}
			}
		}
	}
}
