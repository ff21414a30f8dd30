/*
 * Holds the chart engine's drawing settings as fields, each starting at a default value, and two
 * helpers that turn settings into image objects. GetBackgroundStock returns one blank bitmap, made
 * on first use, for every template name except None. SetImageTransparency turns a 0 to 10
 * transparency into an ImageAttributes stored in a slot of imageAttributes. Many settings come in
 * pairs of an int and a float, where the float is the int scaled to a fraction. The two fields of
 * a pair are independent, so their defaults must be changed together.
 */
namespace ZenviZo.Hierarchy
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// The values that HierarchySettings shows. Each starts at the DefaultValue that its property
    /// declares, so a new chart draws as the property grid says.
    /// </summary>
    internal sealed partial class ChartEngine
    {
        internal BackgroundTemplate backgroundTemplate = BackgroundTemplate.None;
        internal Image backgroundStockImage;
        internal int NodeHighlight;
        internal int nodeImageTransparency;
        internal int photoTransparency;
        internal bool ChartMovable;
        internal bool ChartResizable;
        internal ImageList photoLevelImageList;
        internal ImageList nodeBackgroundImageList;
        internal BackgroundType chartBackgroundType = BackgroundType.Brush;
        internal Image chartBackgroundImage;
        internal bool isChartBackgroundTile = true;
        internal bool isNodeBackgroundTile;
        internal int nodeSize = 40;
        /// <summary>
        /// Evaluates to (100 - 90) / 100 = 0.1f; the 40 in the sum equals the nodeSize default
        /// above, but changing nodeSize does not change this value.
        /// </summary>
        internal float nodeSizeFactor = (100f - (50 + 40)) / 100f;
        /// <summary>
        /// The font size pairs store the float as a tenth of the int (8 gives 0.8f, 15 gives 1.5f),
        /// while the margin, padding, text, shadow, tag and photo pairs below use hundredths (5
        /// gives 0.05f, 75 gives 0.75f).
        /// </summary>
        internal int minFontSize = 8;
        internal float minFontSizeFloat = 0.8f;
        internal int maxFontSize = 15;
        internal float maxFontSizeFloat = 1.5f;
        internal int nodeMargin = 5;
        internal float nodeMargin4Float = 0.05f;
        internal int chartPadding = 1;
        internal float chartPadding4Float = 0.01f;
        internal int fixedLevels = 4;
        /// <summary>
        /// photoMargin and its float start at zero, unlike the other pairs.
        /// </summary>
        internal int photoMargin;
        internal float photoMargin4Float;
        internal ConnectorLineType ConnectorType = ConnectorLineType.Branch;
        internal ChartLayoutType LayoutMode = ChartLayoutType.FlexiExtended;
        internal ChartStyleType hierarchyStyle = ChartStyleType.Normal;
        internal bool CompactLayout;
        internal HierarchyRange resizeRange;
        internal StringAlignment hAlign_Text = StringAlignment.Center;
        internal StringAlignment vAlign_Text = StringAlignment.Far;
        internal StringAlignment hAlign_Title = StringAlignment.Center;
        internal StringAlignment vAlign_Title = StringAlignment.Near;
        internal StringAlignment hAlign_Tag = StringAlignment.Center;
        internal StringAlignment vAlign_Tag = StringAlignment.Center;
        /// <summary>
        /// These three formats use the same alignments as the hAlign and vAlign defaults above
        /// (text Center and Far, title Center and Near, tag Center and Center), so the fields and
        /// the formats agree from the start.
        /// </summary>
        internal StringFormat textFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
        internal StringFormat titleFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
        internal StringFormat tagFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        internal string excludeNodeTextPattern;
        internal int textSize = 75;
        internal float textSizeAsFloat = 0.75f;
        /// <summary>
        /// Photo alignment is kept as the int value of the enum member rather than as the enum
        /// type.
        /// </summary>
        internal int hAlign_Photo = (int)AlignHorizontalType.Middle;
        internal int vAlign_Photo = (int)AlignVerticalType.Middle;
        internal BindingList<HierarchyBrush> borderBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> focusBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> shadeBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> textBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> linesBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> titleBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> nodeBackgroundBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> chart3D_leftBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> chart3D_topBrushList = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> TagBrushes = new BindingList<HierarchyBrush>();
        internal BindingList<HierarchyBrush> nodeTagBackgroundBrushList = new BindingList<HierarchyBrush>();
        internal bool isItemHyperlinkEnabled;
        internal bool isItemHyperlinkUnderline = true;
        internal Collection<bool> isDisplayLineHyperlinkList = new Collection<bool>();
        internal HierarchyBrush borderBrush = new HierarchyBrush(ChartDefaults.BorderColor);
        internal HierarchyBrush connectorBrush = new HierarchyBrush(ChartDefaults.ConnectorColor);
        internal HierarchyBrush chartBackBrush = new HierarchyBrush(ChartDefaults.BackgroundColor);
        internal BindingList<HierarchyFont> nodeTextFontList = new BindingList<HierarchyFont>();
        internal BindingList<HierarchyFont> nodeTitleFontList = new BindingList<HierarchyFont>();
        internal BindingList<HierarchyFont> tagFontList = new BindingList<HierarchyFont>();
        internal bool isUseBrush;
        internal bool isDataHasTextInTitle = true;
        internal bool isSpaceNewLine;
        internal BindingList<BackgroundType> backgroundTypeList = new BindingList<BackgroundType>();
        internal BindingList<BorderShapeType> borderShapeTypeList = new BindingList<BorderShapeType>();
        internal BindingList<Border3DStyleType> border3DStyleList = new BindingList<Border3DStyleType>();
        internal BorderShapeType borderShapeType = BorderShapeType.None;
        internal Border3DStyle border3DStyle = Border3DStyle.Flat;
        internal bool ShowExpandButtons = true;
        internal bool ShowNavigationButtons;
        internal bool AllowDrillDown = true;
        internal bool ShowToolBar;
        internal bool ShowHoverFrame = true;
        internal bool ShowHoverFill = true;
        internal bool isShowRootLine = true;
        internal bool showRectangleText = true;
        internal int shadowDepth = 10;
        internal float shadowDepthFloat = 0.1f;
        internal bool show3DText;
        internal int shadowAngle = 10;
        /// <summary>
        /// Unlike the other pairs, this float is negated: shadowAngle 10 becomes -0.1f.
        /// </summary>
        internal float shadowAngleFloat = -0.1f;
        internal OrientationType Orientation = OrientationType.TopToBottom;
        internal LineCap connectorStartCap = LineCap.NoAnchor;
        internal LineCap connectorEndCap = LineCap.NoAnchor;
        internal int tagWidth = 20;
        internal float tagWidthFloat = 0.2f;
        internal bool isTagVisible = true;
        /// <summary>
        /// Each new engine calls the four ImageResources methods once, when it is constructed, for
        /// its expand and collapse images.
        /// </summary>
        internal Image expandImage = ImageResources.ExpandImage();
        internal Image collapseImage = ImageResources.CollapseImage();
        internal Image expandRightImage = ImageResources.ExpandRightImage();
        internal Image collapseLeftImage = ImageResources.CollapseLeftImage();
        internal Image photoImageForNodes;
        internal int photoSize = 40;
        internal float photoSizeAsFloat = 0.4f;
        internal BindingList<BackgroundTemplate> node_backgroundTemplateList = new BindingList<BackgroundTemplate>();

        /// <summary>
        /// Blank bitmap that GetBackgroundStock creates on first use and then returns to every
        /// later caller.
        /// </summary>
        private Image stockPlaceholder;

        /// <summary>
        /// The stock background images are blank placeholders; the None template has none.
        /// </summary>
        internal Image GetBackgroundStock(string templateName)
        {
            // Only the exact name of the None member returns null; any other string, whether or
            // not it names a template, gets the placeholder.
            if (templateName == BackgroundTemplate.None.ToString())
                return null;
            // The same bitmap instance is handed out every time, so a caller that disposes it
            // breaks all later callers.
            if (stockPlaceholder == null)
            {
                // The 32 by 32 bitmap is cleared to white, and the Graphics is disposed before the
                // bitmap is stored.
                Bitmap blank = new Bitmap(32, 32);
                using (Graphics g = Graphics.FromImage(blank))
                    g.Clear(Color.White);
                stockPlaceholder = blank;
            }
            return stockPlaceholder;
        }

        /// <summary>
        /// The attributes node background images (slot 1) and photos (slot 2) are drawn with.
        /// </summary>
        internal ImageAttributes[] imageAttributes = new ImageAttributes[3];

        /// <summary>
        /// Slot 1 is the node background image transparency and slot 2 the photo transparency,
        /// each from 0 (opaque) to 10.
        /// </summary>
        internal void SetImageTransparency(int slot, int value)
        {
            // A value of 0 stores null instead of an attributes object; any other value replaces
            // whatever the slot held with a new ImageAttributes.
            imageAttributes[slot] = value == 0 ? null : Transparency(value);
        }

        private static ImageAttributes Transparency(int value)
        {
            ImageAttributes attributes = new ImageAttributes();
            // The default ColorMatrix is the identity, and Matrix33 scales alpha: value 3 gives
            // (10 - 3) / 10 = 0.7, drawing at 70 percent opacity, and value 10 gives 0, fully
            // transparent.
            attributes.SetColorMatrix(new ColorMatrix() { Matrix33 = (10 - value) / 10f });
            return attributes;
        }
    }
}
