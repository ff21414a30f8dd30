/*
 * Exposes a ChartEngine's drawing, layout and behaviour options as designer-visible properties
 * grouped by category. Each property reads or writes engine state directly. The class keeps
 * nothing of its own besides the engine reference, so two HierarchySettings built on the same
 * engine see each other's changes. Numeric setters pass the value through ChartEngine.EnsureRange
 * and leave the engine untouched when it returns false. Many of them also store a scaled float
 * copy next to the integer, and the two must stay paired. A few setters reach into the first
 * hosted chart's window, but only outside design mode.
 */
namespace ZenviZo.Hierarchy
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as an expandable node whose
    /// child rows are the properties below.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class HierarchySettings
    {
        /// <summary>
        /// The engine every property forwards to. The constructor sets it and nothing in this class
        /// reassigns it, so all reads and writes land on that one ChartEngine.
        /// </summary>
        private ChartEngine engine;

        /// <summary>
        /// The parameter is passed by ref, but only the reference it holds at construction is
        /// copied into the field. Pointing the caller's variable at another engine later does not
        /// redirect this object. The constructor is internal, so instances can only be created from
        /// inside the assembly.
        /// </summary>
        internal HierarchySettings(ref ChartEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// The getter returns the stored template. After any set through this property, that
        /// template is either the requested value or None.
        /// </summary>
        [Category("Hierarchy_Background"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(typeof(BackgroundTemplate), "None"), Description("Chart backround template.")]
        public BackgroundTemplate Chart_BackgroundStock
        {
            get
            {
                return this.engine.backgroundTemplate;
            }
            set
            {
                // The stock image is looked up by the enum member's name before the template is
                // stored. The image field is overwritten even when the lookup yields null, so a
                // failed lookup also clears any stock image set earlier.
                this.engine.backgroundStockImage = this.engine.GetBackgroundStock(value.ToString());
                // A null image means the name had no stock entry, and the template is then
                // recorded as None so the stored template and image agree. Example: asking for a
                // template whose lookup returns null leaves backgroundStockImage null and
                // backgroundTemplate None.
                if (this.engine.backgroundStockImage == null)
                {
                    value = BackgroundTemplate.None;
                }
                this.engine.backgroundTemplate = value;
            }
        }

        [Category("Hierarchy_Focus"), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), DefaultValue(0), DisplayName("Node_Highlight[0-50]"), IntRange(0, 50), Description("Node highlight magnitude. See Remarks."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Node_Highlight
        {
            get
            {
                // The highlight magnitude is stored in the engine's NodeHighlight field. The range check
                // in the setter is the only guard on this value.
                return this.engine.NodeHighlight;
            }
            set
            {
                // EnsureRange receives the property name, the value and the inclusive bounds. A
                // false result skips the assignment, so 51 leaves the previous highlight in place.
                if (ChartEngine.EnsureRange("Node_Highlight", value, 0, 50))
                {
                    this.engine.NodeHighlight = value;
                }
            }
        }

        [Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Description("Transparency for node's background image [0-10]. 0 means opaque."), DisplayName("Node_ImageTransparency[0-10]"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), IntRange(0, 10), Category("Hierarchy_Node"), DefaultValue(0)]
        public int Node_ImageTransparency
        {
            get
            {
                return this.engine.nodeImageTransparency;
            }
            set
            {
                // The integer is stored first and then handed to SetImageTransparency. A value
                // outside 0 to 10 changes neither the field nor the applied transparency.
                if (ChartEngine.EnsureRange("Node_ImageTransparency", value, 0, 10))
                {
                    this.engine.nodeImageTransparency = value;
                    // This call passes 1 as the first argument, while Photo_Transparency passes 2
                    // with the same 0 to 10 value range. The number is what tells the engine which
                    // of the two settings is being applied.
                    this.engine.SetImageTransparency(1, value);
                }
            }
        }

        [DisplayName("Photo_Transparency[0-10]"), Description("Transparency for node's photo [0-10]. 0 means opaque."), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Category("Hierarchy_Photo"), IntRange(0, 10), DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Photo_Transparency
        {
            get
            {
                return this.engine.photoTransparency;
            }
            set
            {
                // Unlike Node_ImageTransparency, the name passed to EnsureRange is fetched from
                // StringTable rather than written inline. The bounds are the same 0 to 10.
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510834), value, 0, 10))
                {
                    this.engine.photoTransparency = value;
                    // Same order as the node-image setter: the field is written before the engine
                    // applies the value, here with first argument 2.
                    this.engine.SetImageTransparency(2, value);
                }
            }
        }

        [Description("Whether the chart (Winform/Webform) is movable at runtime (clicking and dragging on title bar) or not."), DefaultValue(false), Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Chart_Movable
        {
            get
            {
                return this.engine.ChartMovable;
            }
            set
            {
                // The flag is written before the design-mode test, so in the designer the stored
                // value still changes even though the window is not touched.
                this.engine.ChartMovable = value;
                // The chart panel is touched only outside design mode. That path indexes
                // HostedCharts[0], which assumes at least one hosted chart exists at
                // runtime.
                if (!ChartEngine.IsDesignMode)
                {
                    this.engine.HostedCharts[0].HostWindow.ApplyDockingMode();
                }
            }
        }

        [DefaultValue(false), Category("Hierarchy_Appearance"), Description("Whether the chart (Winform/Webform) is resizable at runtime (clicking on title bar and dragging borders) or not."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Chart_Resizable
        {
            get
            {
                return this.engine.ChartResizable;
            }
            set
            {
                // The flag is stored whether or not the window refresh below runs.
                this.engine.ChartResizable = value;
                // Same rule as Chart_Movable: the panel is refreshed only at runtime, and
                // HostedCharts[0] must exist then.
                if (!ChartEngine.IsDesignMode)
                {
                    this.engine.HostedCharts[0].HostWindow.ApplyDockingMode();
                }
            }
        }

        /// <summary>
        /// Plain pass-through; null is stored and returned as given, unlike Photo_ImageList4Nodes
        /// whose getter replaces null.
        /// </summary>
        [Description("ImageList containing photos corresponding to each levels of nodes, in case Photo_ImageList4Nodes is not specified"), DefaultValue((string)null), Category("Hierarchy_Photo"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageList Photo_ImageList4Levels
        {
            get
            {
                return this.engine.photoLevelImageList;
            }
            set
            {
                this.engine.photoLevelImageList = value;
            }
        }

        [Category("Hierarchy_Photo"), Description("ImageList of photos corresponding to each node, mapped by node's ImageIndex property"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue((string)null)]
        public ImageList Photo_ImageList4Nodes
        {
            get
            {
                // When no list is set, the getter creates an empty ImageList, so it never returns
                // null. Assigning null through the setter and reading back yields a fresh empty
                // list, which means a read can itself change engine state.
                if (this.engine.m_NodeImages == null)
                {
                    this.engine.m_NodeImages = new ImageList();
                }
                return this.engine.m_NodeImages;
            }
            set
            {
                // The setter stores the reference as given, including null; the replacement
                // happens only on the next read.
                this.engine.m_NodeImages = value;
            }
        }

        /// <summary>
        /// Stored without copying; the engine field holds the same ImageList instance the caller
        /// passed, or null.
        /// </summary>
        [DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Photo"), Description("ImageList of background images for each level of nodes, in case Node_BackgroundTypeList is Image. See Remarks.")]
        public ImageList Node_BackgroundImageList
        {
            get
            {
                return this.engine.nodeBackgroundImageList;
            }
            set
            {
                this.engine.nodeBackgroundImageList = value;
            }
        }

        /// <summary>
        /// Only the enum value is stored. Nothing here checks that a matching image or brush
        /// exists, so choosing Image with no Chart_BackgroundImage set is not rejected at this
        /// point.
        /// </summary>
        [DefaultValue(typeof(BackgroundType), "Brush"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Appearance"), Description("Chart background type")]
        public BackgroundType Chart_BackgroundType
        {
            get
            {
                return this.engine.chartBackgroundType;
            }
            set
            {
                this.engine.chartBackgroundType = value;
            }
        }

        [Category("Hierarchy_Photo"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Chart background image. Also select Chart_BackgroundType as Image."), DefaultValue((string)null)]
        public Image Chart_BackgroundImage
        {
            get
            {
                return this.engine.chartBackgroundImage;
            }
            // The setter only swaps the engine's reference to the image; the previous image is
            // neither copied nor disposed here.
            set
            {
                this.engine.chartBackgroundImage = value;
            }
        }

        [DefaultValue(true), Category("Hierarchy_Image"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Whether or not chart background image to be tiled.")]
        public bool Chart_BackgroundTile
        {
            get
            {
                return this.engine.isChartBackgroundTile;
            }
            set
            {
                this.engine.isChartBackgroundTile = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Whether or not node background image to be tiled."), DefaultValue(false), Category("Hierarchy_Image")]
        public bool Node_BackgroundTile
        {
            get
            {
                return this.engine.isNodeBackgroundTile;
            }
            set
            {
                this.engine.isNodeBackgroundTile = value;
            }
        }

        [Description("Node size on a scale of 1-40"), DefaultValue(40), IntRange(1, 40), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DisplayName("Node_Size[1-40]"), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Category("Hierarchy_Appearance")]
        public int Node_Size
        {
            get
            {
                return this.engine.nodeSize;
            }
            set
            {
                // The name for the range message comes from StringTable. On rejection neither
                // nodeSize nor nodeSizeFactor changes, so the pair stays consistent.
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510665), value, 1, 40))
                {
                    this.engine.nodeSize = value;
                    // The factor shrinks as the size grows: value 40 gives (100 - 90) / 100 =
                    // 0.10, and value 1 gives (100 - 51) / 100 = 0.49. The 100f operand makes the
                    // division floating point, so across the 1 to 40 range the factor stays
                    // between 0.10 and 0.49.
                    this.engine.nodeSizeFactor = (100f - (50 + value)) / 100f;
                }
            }
        }

        [Editor(typeof(IntegerEditor), typeof(UITypeEditor)), IntRange(1, 20), DisplayName("Node_Size4MinimumFont[1-20]"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Font size on a scale of 1-20"), Category("Hierarchy_Appearance"), DefaultValue(8)]
        public int Node_Size4MinimumFont
        {
            get
            {
                return this.engine.minFontSize;
            }
            set
            {
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510681), value, 1, 20))
                {
                    // Besides the 1 to 20 range, the new minimum may not exceed the current
                    // maximum; a refused value shows a message and returns with both fields
                    // unchanged. Because each font setter checks against the other's current
                    // value, order matters. With min 8 and max 15, moving to min 18 and max 20
                    // needs the maximum set first, since 18 > 15 would be refused.
                    if (value > this.engine.maxFontSize)
                    {
                        ChartEngine.ShowMessage(StringTable.GetString(1336510653));
                        return;
                    }
                    this.engine.minFontSize = value;
                    // Kept in tenths: the default 8 becomes 0.8, and the top of the range, 20,
                    // becomes 2.0.
                    this.engine.minFontSizeFloat = value / 10f;
                }
            }
        }

        [Editor(typeof(IntegerEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(15), DisplayName("Node_Size4MaximumFont[1-40]"), Category("Hierarchy_Appearance"), Description("Font size on a scale of 1-40"), IntRange(1, 40)]
        public int Node_Size4MaximumFont
        {
            get
            {
                return this.engine.maxFontSize;
            }
            set
            {
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510587), value, 1, 40))
                {
                    // This mirrors the minimum check. With the minimum at 8, a maximum of 5 is
                    // refused with a message even though it lies inside 1 to 40. Lowering both
                    // values below the current minimum therefore needs the minimum set first.
                    if (value < this.engine.minFontSize)
                    {
                        ChartEngine.ShowMessage(StringTable.GetString(1336510559));
                        return;
                    }
                    this.engine.maxFontSize = value;
                    // Same tenths scale as minFontSizeFloat: the default 15 gives 1.5 and 40 gives
                    // 4.0.
                    this.engine.maxFontSizeFloat = value / 10f;
                }
            }
        }

        [DefaultValue(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), IntRange(0, 15), DisplayName("Node_Margin[0-15]"), Category("Hierarchy_Node"), Description("Node content margin on a scale of [0-15].")]
        public int Node_Margin
        {
            get
            {
                return this.engine.nodeMargin;
            }
            set
            {
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510487), value, 0, 15))
                {
                    this.engine.nodeMargin = value;
                    // Stored as a fraction: the default 5 becomes 0.05, and the largest allowed
                    // value, 15, becomes 0.15.
                    this.engine.nodeMargin4Float = value / 100f;
                }
            }
        }

        [DefaultValue(1), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Category("Hierarchy_Chart"), Description("Chart margin on a scale of [0-10]."), DisplayName("Chart_Margin[0-10]"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), IntRange(0, 10)]
        public int Chart_Margin
        {
            get
            {
                return this.engine.chartPadding;
            }
            set
            {
                // Bounds are 0 to 10 inclusive, and the literal name passed here is what
                // EnsureRange receives for its message.
                if (ChartEngine.EnsureRange("Chart_Margin", value, 0, 10))
                {
                    this.engine.chartPadding = value;
                    // The default 1 maps to 0.01, and the maximum 10 maps to 0.10.
                    this.engine.chartPadding4Float = value / 100f;
                }
            }
        }

        [Description("Fixed levels to show always on the chart, on a scale of [1-10]."), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), DefaultValue(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Chart"), DisplayName("Chart_FixedLevels[1-10]"), IntRange(1, 10)]
        public int Chart_FixedLevels
        {
            get
            {
                return this.engine.fixedLevels;
            }
            set
            {
                if (ChartEngine.EnsureRange("Chart_FixedLevels", value, 1, 10))
                {
                    // Only the integer is kept; unlike the margin properties, there is no scaled
                    // float copy to update.
                    this.engine.fixedLevels = value;
                }
            }
        }

        [Editor(typeof(IntegerEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Photo margin on a scale of [0-25]."), Category("Hierarchy_Photo"), IntRange(0, 25), DefaultValue(0), DisplayName("Photo_Margin[0-25]")]
        public int Photo_Margin
        {
            get
            {
                return this.engine.photoMargin;
            }
            set
            {
                if (ChartEngine.EnsureRange("Photo_Margin", value, 0, 25))
                {
                    this.engine.photoMargin = value;
                    // 0 to 25 maps to 0.00 to 0.25; for example, 12 becomes 0.12.
                    this.engine.photoMargin4Float = value / 100f;
                }
            }
        }

        [Category("Hierarchy_Photo"), DefaultValue(typeof(ConnectorLineType), "Branch"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Style for node connecting lines")]
        public ConnectorLineType Connector_Type
        {
            get
            {
                return this.engine.ConnectorType;
            }
            set
            {
                // The enum is handed to the engine's ConnectorType member unchanged; no validation
                // happens in this class.
                this.engine.ConnectorType = value;
            }
        }

        [DefaultValue(typeof(ChartLayoutType), "FlexiExtended"), Description("How the nodes to be displayed"), Category("Hierarchy_Photo"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ChartLayoutType Chart_Layout
        {
            get
            {
                return this.engine.LayoutMode;
            }
            set
            {
                // Forwards to the engine's LayoutMode member. Any reaction to the change is up to
                // that member, since nothing else is done here.
                this.engine.LayoutMode = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Photo"), DefaultValue(typeof(ChartStyleType), "Normal"), Description("Chart display style")]
        public ChartStyleType Chart_Style
        {
            get
            {
                return this.engine.hierarchyStyle;
            }
            set
            {
                // Stored directly in the engine field, with no range or consistency check against
                // the 3D settings further down.
                this.engine.hierarchyStyle = value;
            }
        }

        [Category("Hierarchy_Photo"), DefaultValue(false), Description("How the nodes to be displayed"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Chart_WideView
        {
            get
            {
                return this.engine.CompactLayout;
            }
            // The value maps straight onto CompactLayout with no inversion: true here writes true
            // there, and the getter reads it back the same way.
            set
            {
                this.engine.CompactLayout = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DefaultValue((string)null), TypeConverter(typeof(ExpandableObjectConverter)), Description("Resizable and movable limits. Applicable only if Chart_Resizable or Chart_Movable is true."), Category("Hierarchy_Appearance")]
        public HierarchyRange Chart_ResizeRange
        {
            // There is no setter. With Content serialization, the designer writes the range's own
            // members into the existing instance. The getter creates a HierarchyRange on first
            // read, so it never returns null.
            get
            {
                if (this.engine.resizeRange == null)
                {
                    this.engine.resizeRange = new HierarchyRange();
                }
                return this.engine.resizeRange;
            }
        }

        [DefaultValue(typeof(AlignHorizontalType), "Middle"), Description("Horizontal alignment for text"), Category("Hierarchy_Align"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AlignHorizontalType Text_HorizontalAlign
        {
            get
            {
                return (AlignHorizontalType) this.engine.hAlign_Text;
            }
            set
            {
                // The enum is converted to StringAlignment by its underlying number, so each
                // AlignHorizontalType member lines up with the StringAlignment member of the same
                // numeric value. The getter converts back the same way.
                this.engine.hAlign_Text = (StringAlignment) value;
                // The StringFormat used for node text is updated along with the stored field. Code
                // that writes hAlign_Text without also setting textFormat would leave the two out
                // of step.
                this.engine.textFormat.Alignment = this.engine.hAlign_Text;
            }
        }

        [Description("Regular expression pattern of text to exclude from the node-text (eg: [[\\w*]\\w*] to exclude all characters within [])."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Text")]
        public string Text_Pattern2Exclude
        {
            get
            {
                return this.engine.excludeNodeTextPattern;
            }
            set
            {
                // The pattern string is stored as given. Nothing here parses it, so an invalid
                // expression is not caught by this setter.
                this.engine.excludeNodeTextPattern = value;
            }
        }

        [DefaultValue(typeof(AlignVerticalType), "Bottom"), Description("Vertical alignment for text"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Align")]
        public AlignVerticalType Text_VerticalAlign
        {
            get
            {
                return (AlignVerticalType) this.engine.vAlign_Text;
            }
            set
            {
                // Vertical alignment goes into the LineAlignment of the same text StringFormat,
                // again converted by number.
                this.engine.vAlign_Text = (StringAlignment) value;
                this.engine.textFormat.LineAlignment = this.engine.vAlign_Text;
            }
        }

        [DefaultValue(typeof(AlignHorizontalType), "Middle"), Description("Horizontal alignment for title"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Align")]
        public AlignHorizontalType Title_HorizontalAlign
        {
            get
            {
                return (AlignHorizontalType) this.engine.hAlign_Title;
            }
            set
            {
                // Title alignment is mirrored into its own StringFormat, titleFormat, so text and
                // title are aligned independently.
                this.engine.hAlign_Title = (StringAlignment) value;
                this.engine.titleFormat.Alignment = this.engine.hAlign_Title;
            }
        }

        [DefaultValue(typeof(AlignVerticalType), "Top"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Vertical alignment for title"), Category("Hierarchy_Align")]
        public AlignVerticalType Title_VerticalAlign
        {
            get
            {
                return (AlignVerticalType) this.engine.vAlign_Title;
            }
            set
            {
                // Same pairing for the title's vertical alignment: the field and
                // titleFormat.LineAlignment are written together.
                this.engine.vAlign_Title = (StringAlignment) value;
                this.engine.titleFormat.LineAlignment = this.engine.vAlign_Title;
            }
        }

        [Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Text rectangle size percentage [1-100] with respect to node-size. Remaining will be allocated for title."), DefaultValue(75), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), IntRange(1, 100), DisplayName("Text_Size[1-100]")]
        public int Text_Size
        {
            get
            {
                return this.engine.textSize;
            }
            set
            {
                if (ChartEngine.EnsureRange("Text_Size", value, 1, 100))
                {
                    this.engine.textSize = value;
                    // The text share of the node is kept as a fraction, so the default 75
                    // becomes 0.75. Whatever remains goes to the title.
                    this.engine.textSizeAsFloat = value / 100f;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Align"), Description("Horizontal alignment for photo"), DefaultValue(typeof(AlignHorizontalType), "Middle")]
        public AlignHorizontalType Photo_HorizontalAlign
        {
            get
            {
                return (AlignHorizontalType) this.engine.hAlign_Photo;
            }
            set
            {
                // Photo alignment is kept as a plain int rather than a StringAlignment, and no
                // StringFormat is updated. The getter casts the int back to the enum.
                this.engine.hAlign_Photo = (int) value;
            }
        }

        [Category("Hierarchy_Align"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Vertical alignment for photo"), DefaultValue(typeof(AlignVerticalType), "Middle")]
        public AlignVerticalType Photo_VerticalAlign
        {
            get
            {
                return (AlignVerticalType) this.engine.vAlign_Photo;
            }
            set
            {
                // Same int storage as the horizontal photo alignment; the vertical enum converts
                // by its numeric value.
                this.engine.vAlign_Photo = (int) value;
            }
        }

        /// <summary>
        /// Getter-only. The designer edits the engine's BindingList in place, and Content
        /// serialization writes out its items, so this class never replaces the list instance.
        /// </summary>
        [Category("Hierarchy_Brush"), Description("List of brushes (for ech level of nodes) for node border. See Remarks."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DefaultValue((string)null), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter))]
        public BindingList<HierarchyBrush> Node_BorderBrushList
        {
            get
            {
                return this.engine.borderBrushList;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Hyperlink"), DefaultValue(false), Description("Whether or not hyperlinking is enabled for the node items.")]
        public bool Node_HyperlinkEnabled
        {
            get
            {
                // The engine flag is returned unchanged; this switch and Node_HyperlinkEnabledList
                // are stored in separate fields.
                return this.engine.isItemHyperlinkEnabled;
            }
            set
            {
                this.engine.isItemHyperlinkEnabled = value;
            }
        }

        [Category("Hierarchy_Hyperlink"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true), Description("Whether or not hyperlinks should be underlined on mouse hover.")]
        public bool Node_HyperlinkUnderline
        {
            get
            {
                return this.engine.isItemHyperlinkUnderline;
            }
            set
            {
                this.engine.isItemHyperlinkUnderline = value;
            }
        }

        /// <summary>
        /// Unlike the brush lists, this collection has a setter and Visible serialization, so the
        /// whole Collection can be swapped. A null assigned here is stored as null.
        /// </summary>
        [Category("Hierarchy_Hyperlink"), Description("List of boolean values that specifies whether hyperlink is enabled for each line(including title) of text in the hierarchy node."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue((string)null)]
        public Collection<bool> Node_HyperlinkEnabledList
        {
            get
            {
                return this.engine.isDisplayLineHyperlinkList;
            }
            set
            {
                this.engine.isDisplayLineHyperlinkList = value;
            }
        }

        [Category("Hierarchy_Brush"), Description("Brush for text"), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public HierarchyBrush Chart_BorderBrush
        {
            // Getter-only; callers and the designer change the HierarchyBrush through its own
            // expandable properties rather than by replacing it.
            get
            {
                return this.engine.borderBrush;
            }
        }

        [Category("Hierarchy_Brush"), DefaultValue((string)null), Description("Brush for focus rectangle."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public BindingList<HierarchyBrush> Node_Brush4FocusList
        {
            get
            {
                // Same in-place pattern as the border brush list: only the items change, never the
                // list reference.
                return this.engine.focusBrushList;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue((string)null), Description("Brush for shading"), Category("Hierarchy_Brush"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingList<HierarchyBrush> Node_Brush4ShadeList
        {
            get
            {
                return this.engine.shadeBrushList;
            }
        }

        [DefaultValue((string)null), Description("Brush for text"), Category("Hierarchy_Brush"), TypeConverter(typeof(ExpandableObjectConverter)), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HierarchyBrush Connector_Brush
        {
            get
            {
                // Getter-only like Chart_BorderBrush, so the connector brush object held by the
                // engine is edited directly.
                return this.engine.connectorBrush;
            }
        }

        [Category("Hierarchy_Brush"), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue((string)null), Description("Brush list for node text."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public BindingList<HierarchyBrush> Text_BrushList
        {
            get
            {
                return this.engine.textBrushList;
            }
        }

        [Category("Hierarchy_Brush"), DefaultValue((string)null), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Brush list for node text lines. Also set Text_UseBrush4Lines to true.")]
        public BindingList<HierarchyBrush> Text_Brush4LinesList
        {
            get
            {
                return this.engine.linesBrushList;
            }
        }

        [DefaultValue((string)null), Category("Hierarchy_Brush"), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Brush list for title."), TypeConverter(typeof(ExpandableObjectConverter))]
        public BindingList<HierarchyBrush> Title_BrushList
        {
            get
            {
                return this.engine.titleBrushList;
            }
        }

        [DefaultValue((string)null), Category("Hierarchy_Font"), Description("Font list for node text."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public BindingList<HierarchyFont> Text_FontList
        {
            get
            {
                // Font lists can be replaced as a whole as well as edited in place. The setter
                // stores the new list reference without copying its items, and null is accepted.
                return this.engine.nodeTextFontList;
            }
            set
            {
                this.engine.nodeTextFontList = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Data"), DefaultValue(false), Description(" Whether or not brushes added in Text_Brush4LinesList should be used for each of the text lines.")]
        public bool Text_UseBrush4Lines
        {
            get
            {
                return this.engine.isUseBrush;
            }
            set
            {
                // Only the switch is stored here; the brushes it enables live in
                // Text_Brush4LinesList.
                this.engine.isUseBrush = value;
            }
        }

        [DefaultValue((string)null), Category("Hierarchy_Font"), Description("Font list for node title."), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingList<HierarchyFont> Title_FontList
        {
            get
            {
                return this.engine.nodeTitleFontList;
            }
            set
            {
                this.engine.nodeTitleFontList = value;
            }
        }

        [TypeConverter(typeof(ExpandableObjectConverter)), Description("Brush for node background for each level of nodes. Also select corresponding item in Node_BackgroundTypeList property as Brush. See Remarks."), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DefaultValue((string)null), Category("Hierarchy_Brush")]
        public BindingList<HierarchyBrush> Node_BackgroundBrushList
        {
            get
            {
                // Getter-only list, edited in place; entries pair with Node_BackgroundTypeList by
                // level according to the property's description.
                return this.engine.nodeBackgroundBrushList;
            }
        }

        [Description("Brush for chart background. Also select Chart_BackgroundType property as Brush."), Browsable(true), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue((string)null), Category("Hierarchy_Brush"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HierarchyBrush Chart_BackgroundBrush
        {
            get
            {
                return this.engine.chartBackBrush;
            }
            set
            {
                // Unlike Chart_BorderBrush, this brush can be replaced outright; the reference is
                // stored as given.
                this.engine.chartBackBrush = value;
            }
        }

        [Description("Whether or not the node has title text too. If set to true, text before first newline character (\\n) or till end will be treated as title of that node text."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Data"), DefaultValue(true)]
        public bool Node_IsDataHasText
        {
            get
            {
                return this.engine.isDataHasTextInTitle;
            }
            set
            {
                // Plain flag pass-through; the splitting of title from text is done by whatever
                // reads isDataHasTextInTitle.
                this.engine.isDataHasTextInTitle = value;
            }
        }

        [Category("Hierarchy_Data"), DefaultValue(false), Description("Whether or not space (' ') in the node text should be treated as newline (\n)."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Node_IsSpaceNewLine
        {
            get
            {
                return this.engine.isSpaceNewLine;
            }
            set
            {
                this.engine.isSpaceNewLine = value;
            }
        }

        [Description("Node background type"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DefaultValue((string)null), TypeConverter(typeof(ExpandableObjectConverter)), Category("Hierarchy_Appearance")]
        public BindingList<BackgroundType> Node_BackgroundTypeList
        {
            // Getter-only list of enum values, edited in place and serialized as content like the
            // brush lists.
            get
            {
                return this.engine.backgroundTypeList;
            }
        }

        [Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("Node border type"), DefaultValue(typeof(BorderShapeType), "SolidRectangle")]
        public BindingList<BorderShapeType> Node_BorderShapeList
        {
            get
            {
                return this.engine.borderShapeTypeList;
            }
        }

        [DefaultValue(typeof(Border3DStyleType), "Raised"), Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("Node rectangle border style")]
        public BindingList<Border3DStyleType> Node_Border3DStyleList
        {
            get
            {
                return this.engine.border3DStyleList;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(typeof(BorderShapeType), "None"), Category("Hierarchy_Appearance"), Description("Chart border type")]
        public BorderShapeType Chart_BorderShape
        {
            get
            {
                return this.engine.borderShapeType;
            }
            set
            {
                this.engine.borderShapeType = value;
            }
        }

        [Description("Chart border style"), Category("Hierarchy_Appearance"), DefaultValue(typeof(Border3DStyleType), "Flat"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Border3DStyleType Chart_Border3DStyle
        {
            get
            {
                return (Border3DStyleType) this.engine.border3DStyle;
            }
            set
            {
                // The value is converted by number to the WinForms Border3DStyle enum, and the
                // getter converts it back to Border3DStyleType the same way.
                this.engine.border3DStyle = (Border3DStyle) value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("The expand/collapse (+/-) buttons should be shown or not."), DefaultValue(true), Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Category("Hierarchy_Appearance")]
        public bool ShowExpandCollapse
        {
            get
            {
                return this.engine.ShowExpandButtons;
            }
            set
            {
                this.engine.ShowExpandButtons = value;
            }
        }

        [Description("The right-expand/left-collapse (>>/<<) buttons should be shown or not."), Editor(typeof(BooleanEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Appearance"), DefaultValue(false)]
        public bool ShowExpandRightCollapseLeft
        {
            get
            {
                return this.engine.ShowNavigationButtons;
            }
            set
            {
                this.engine.ShowNavigationButtons = value;
            }
        }

        [Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Description("Show subcharts on a click on expand/collapse (+/-) button."), Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true)]
        public bool ShowSubCharts
        {
            get
            {
                return this.engine.AllowDrillDown;
            }
            set
            {
                // ShowSubCharts is stored in the engine's AllowDrillDown member; the two names
                // refer to the same setting.
                this.engine.AllowDrillDown = value;
            }
        }

        [Description("Show tooltip node"), Category("Hierarchy_Photo"), DefaultValue(false), Editor(typeof(BooleanEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowToolBar
        {
            get
            {
                return this.engine.ShowToolBar;
            }
            set
            {
                // The flag is stored first. At runtime, HostedCharts[0] must exist, as with
                // Chart_Movable, and its host window's menu ToolStrip is shown or hidden at once
                // to match. In design mode, only the flag changes.
                this.engine.ShowToolBar = value;
                if (!ChartEngine.IsDesignMode)
                {
                    this.engine.HostedCharts[0].HostWindow.GetMenuToolStrip().Visible = value;
                }
            }
        }

        [Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Description("Show focus rectangle"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true), Category("Hierarchy_Focus")]
        public bool ShowFocus
        {
            get
            {
                return this.engine.ShowHoverFrame;
            }
            set
            {
                // ShowFocus is stored in ShowHoverFrame and ShowFocusFill in ShowHoverFill, so the
                // two focus switches are independent engine members.
                this.engine.ShowHoverFrame = value;
            }
        }

        [DefaultValue(true), Description("Show color-filled focus"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Focus"), Editor(typeof(BooleanEditor), typeof(UITypeEditor))]
        public bool ShowFocusFill
        {
            get
            {
                return this.engine.ShowHoverFill;
            }
            set
            {
                this.engine.ShowHoverFill = value;
            }
        }

        [Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Description("Show connector lines from top of the chart to the top-most node(s)"), Category("Hierarchy_Connector"), DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowRootLines
        {
            get
            {
                return this.engine.isShowRootLine;
            }
            set
            {
                this.engine.isShowRootLine = value;
            }
        }

        [Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Description("Show text in chart nodes (for photo only nodes)"), Category("Hierarchy_Node"), DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowText
        {
            get
            {
                return this.engine.showRectangleText;
            }
            set
            {
                this.engine.showRectangleText = value;
            }
        }

        [Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Category("Hierarchy_Chart3D"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Depth of nodes for 3D chart on a scale of 1-20."), IntRange(10, 20), DefaultValue(10)]
        public int Chart3D_Depth
        {
            get
            {
                return this.engine.shadowDepth;
            }
            set
            {
                // Accepted values are 10 to 20 inclusive, matching IntRange. The name for the
                // range message comes from StringTable.
                if (ChartEngine.EnsureRange(StringTable.GetString(1336510903), value, 10, 20))
                {
                    this.engine.shadowDepth = value;
                    // Scaled by 100: 10 gives 0.10 and 20 gives 0.20.
                    this.engine.shadowDepthFloat = value / 100f;
                }
            }
        }

        [Description("Show 3D text in chart nodes (applicable only if Chart_Style set as ThreeD or Shaded)."), Editor(typeof(BooleanEditor), typeof(UITypeEditor)), Category("Hierarchy_Node"), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Chart3D_Show3DText
        {
            get
            {
                return this.engine.show3DText;
            }
            set
            {
                this.engine.show3DText = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(10), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Description("Angle of nodes for 3D chart on a scale of 10-20."), Category("Hierarchy_Chart3D"), IntRange(10, 20)]
        public int Chart3D_Angle
        {
            get
            {
                return this.engine.shadowAngle;
            }
            set
            {
                if (ChartEngine.EnsureRange("Chart3D_Angle", value, 10, 20))
                {
                    this.engine.shadowAngle = value;
                    // The scaled angle is negated: 15 becomes -0.15, so the range maps to -0.10
                    // through -0.20 while shadowAngle itself stays positive.
                    this.engine.shadowAngleFloat = -(value / 100f);
                }
            }
        }

        [Browsable(true), Category("Hierarchy_Brush"), Description("Brush for left side of 3D node."), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingList<HierarchyBrush> Chart3D_Brush4LeftList
        {
            get
            {
                return this.engine.chart3D_leftBrushList;
            }
        }

        [Category("Hierarchy_Brush"), DefaultValue((string)null), Description("Brush for top side of 3D node."), TypeConverter(typeof(ExpandableObjectConverter)), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingList<HierarchyBrush> Chart3D_Brush4TopList
        {
            get
            {
                return this.engine.chart3D_topBrushList;
            }
        }

        [Category("Hierarchy_Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Orientation of the chart."), DefaultValue(typeof(OrientationType), "TopToBottom")]
        public OrientationType Chart_Orientation
        {
            get
            {
                return this.engine.Orientation;
            }
            set
            {
                this.engine.Orientation = value;
            }
        }

        [DefaultValue(true), Category("Hierarchy_Debug"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Whether or not to show debug messages on the chart. Set to false on application release."), Editor(typeof(BooleanEditor), typeof(UITypeEditor))]
        public bool ShowMessages
        {
            get
            {
                return ChartEngine.showMessages;
            }
            set
            {
                // showMessages is a static field of ChartEngine, so this setter changes the flag
                // shared by every ChartEngine, not just the one behind this object.
                ChartEngine.showMessages = value;
            }
        }

        [Category("Hierarchy_Connector"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(typeof(ConnectorCapStyleType), "NoAnchor"), Description("Cap style for node-connector start.")]
        public ConnectorCapStyleType Connector_StartCap
        {
            get
            {
                return (ConnectorCapStyleType) this.engine.connectorStartCap;
            }
            set
            {
                // ConnectorCapStyleType is converted to System.Drawing.Drawing2D.LineCap by its
                // underlying number and back again in the getter. The end cap below uses the same
                // mapping.
                this.engine.connectorStartCap = (LineCap) value;
            }
        }

        [DefaultValue(typeof(ConnectorCapStyleType), "NoAnchor"), Category("Hierarchy_Connector"), Description("Cap style for node-connector end."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ConnectorCapStyleType Connector_EndCap
        {
            get
            {
                return (ConnectorCapStyleType) this.engine.connectorEndCap;
            }
            set
            {
                // Same numeric conversion to LineCap as the start cap, stored in a separate engine
                // field.
                this.engine.connectorEndCap = (LineCap) value;
            }
        }

        [Category("Hierarchy_Brush"), Description("Brush list for node tag."), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), DefaultValue((string)null)]
        public BindingList<HierarchyBrush> Tag_BrushList
        {
            get
            {
                return this.engine.TagBrushes;
            }
        }

        [Category("Hierarchy_Brush"), TypeConverter(typeof(ExpandableObjectConverter)), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Brush for node tag background for each level of nodes. See Remarks."), DefaultValue((string)null)]
        public BindingList<HierarchyBrush> Tag_BackgroundBrushList
        {
            get
            {
                return this.engine.nodeTagBackgroundBrushList;
            }
        }

        [DefaultValue((string)null), Category("Hierarchy_Font"), Description("Font list for node tag."), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingList<HierarchyFont> Tag_FontList
        {
            get
            {
                return this.engine.tagFontList;
            }
            set
            {
                // The tag font list can be replaced like the text and title font lists; the
                // reference is stored as given.
                this.engine.tagFontList = value;
            }
        }

        [DefaultValue(20), Description("Node tag width on a scale of [0-50]."), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), Category("Hierarchy_Tag"), DisplayName("Tag_Width[0-50]"), IntRange(0, 50), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Tag_Width
        {
            get
            {
                return this.engine.tagWidth;
            }
            set
            {
                if (ChartEngine.EnsureRange("Tag_Width", value, 0, 50))
                {
                    this.engine.tagWidth = value;
                    // 0 to 50 becomes 0.00 to 0.50, and the default 20 gives 0.20; a rejected
                    // value changes neither field.
                    this.engine.tagWidthFloat = value / 100f;
                }
            }
        }

        [DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Whether the node tag should be visible or not. Also, you have to set a string in node's tag property."), Category("Hierarchy_Appearance")]
        public bool Tag_Visible
        {
            get
            {
                return this.engine.isTagVisible;
            }
            set
            {
                this.engine.isTagVisible = value;
            }
        }

        [Category("Hierarchy_Align"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Horizontal alignment for node tag"), DefaultValue(typeof(AlignHorizontalType), "Middle")]
        public AlignHorizontalType Tag_HorizontalAlign
        {
            get
            {
                return (AlignHorizontalType) this.engine.hAlign_Tag;
            }
            set
            {
                // The tag alignment is stored and then mirrored into tagFormat, so the tag's
                // StringFormat matches the stored field.
                this.engine.hAlign_Tag = (StringAlignment) value;
                this.engine.tagFormat.Alignment = this.engine.hAlign_Tag;
            }
        }

        [Category("Hierarchy_Align"), Description("Vertical alignment for tag."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(typeof(AlignVerticalType), "Middle")]
        public AlignVerticalType Tag_VerticalAlign
        {
            get
            {
                return (AlignVerticalType) this.engine.vAlign_Tag;
            }
            set
            {
                // Vertical tag alignment is written to the field and to tagFormat.LineAlignment
                // together, converted by number.
                this.engine.vAlign_Tag = (StringAlignment) value;
                this.engine.tagFormat.LineAlignment = this.engine.vAlign_Tag;
            }
        }

        [DefaultValue((string)null), Description("Image for expand button."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Image")]
        public Image Button_Expand
        {
            get
            {
                return this.engine.expandImage;
            }
            set
            {
                // Assigning null, as a designer reset to the declared null default would, stores
                // the built-in image from ImageResources instead of null. The getter then returns
                // that image.
                this.engine.expandImage = (value == null) ? ImageResources.ExpandImage() : value;
            }
        }

        [Description("Image for collapse button."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Image"), DefaultValue((string)null)]
        public Image Button_Collapse
        {
            get
            {
                return this.engine.collapseImage;
            }
            set
            {
                // Same null fallback as Button_Expand, using the collapse image from
                // ImageResources.
                this.engine.collapseImage = (value == null) ? ImageResources.CollapseImage() : value;
            }
        }

        [Description("Image for right-expand button."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Image"), DefaultValue((string)null)]
        public Image Button_ExpandRight
        {
            get
            {
                return this.engine.expandRightImage;
            }
            set
            {
                // Same null fallback, using the right-expand image from ImageResources.
                this.engine.expandRightImage = (value == null) ? ImageResources.ExpandRightImage() : value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Image"), DefaultValue((string)null), Description("Image for left-collapse button.")]
        public Image Button_CollapseLeft
        {
            get
            {
                return this.engine.collapseLeftImage;
            }
            set
            {
                // Same null fallback, using the left-collapse image from ImageResources.
                this.engine.collapseLeftImage = (value == null) ? ImageResources.CollapseLeftImage() : value;
            }
        }

        [DefaultValue(typeof(Image), "Properties.Resources.P4All"), Category("Hierarchy_Photo"), Description("Common photo for all nodes, in case Photo_ImageList4Nodes and Photo_ImageList4Levels are not specified"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image Photo_Image4Nodes
        {
            get
            {
                return this.engine.photoImageForNodes;
            }
            set
            {
                // Unlike the button images, null is stored here as given, with no built-in
                // replacement.
                this.engine.photoImageForNodes = value;
            }
        }

        [DefaultValue(40), Editor(typeof(IntegerEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DisplayName("Photo_Size[0-100]"), Description("Photo size percentage within the drawn node [0-100]."), IntRange(0, 100), Category("Hierarchy_Photo")]
        public int Photo_Size
        {
            get
            {
                return this.engine.photoSize;
            }
            set
            {
                if (ChartEngine.EnsureRange("Photo_Size", value, 0, 100))
                {
                    this.engine.photoSize = value;
                    // The percentage becomes a fraction: the default 40 gives 0.40, 100 gives 1.0,
                    // and 0 is allowed, giving 0.0.
                    this.engine.photoSizeAsFloat = value / 100f;
                }
            }
        }

        [DefaultValue(typeof(BackgroundTemplate), "None"), Description("Node backround template. See Remarks."), Category("Hierarchy_Background"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BindingList<BackgroundTemplate> Node_BackgroundStockList
        {
            get
            {
                // Getter-only list of templates, edited in place. Unlike Chart_BackgroundStock, no
                // stock image lookup or None fallback happens when its items change.
                return this.engine.node_backgroundTemplateList;
            }
        }
    }
}
