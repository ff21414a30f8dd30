/*
 * Checks that chart settings change the painted picture, and that several drawing helpers place
 * and colour what they draw. Tables map a case name to an action on the engine and its settings.
 * The over tables pair a base action with a change that only shows on top of that base. Names
 * turns one group of tables into xUnit theory rows. AssertChanges looks up a row, runs the part's
 * setup and the base, paints, applies the change to the same engine, paints again and requires at
 * least one differing pixel. The facts then read single pixels and rectangles at spots taken from
 * node bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

/// <summary>
/// Each setting, from a base that lets it show, changes what PaintChart draws.
/// </summary>
public class DrawingTests
{
    /// <summary>
    /// Despite the name, the bitmap is two-coloured: the left half is blue and the right half is
    /// the given colour. With the default size 8, columns 0 to 3 are blue and columns 4 to 7 are
    /// the colour. Later checks rely on this when they read a pixel from the right half, such as
    /// column 6 in the transparency check.
    /// </summary>
    private static Bitmap Solid(Color color, int size = 8)
    {
        Bitmap bmp = new Bitmap(size, size);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(color);
            g.FillRectangle(Brushes.Blue, 0, 0, size / 2, size);
        }
        return bmp;
    }

    /// <summary>
    /// Builds a brush whose Color1 is red. The node, tag, text and 3D list entries use it so that a
    /// new list item paints visibly differently.
    /// </summary>
    private static HierarchyBrush Red()
    {
        return new HierarchyBrush() { Color1 = Color.Red };
    }

    /// <summary>
    /// Wraps a single Solid image, so index 0 is the only valid ImageIndex in the returned list.
    /// </summary>
    private static ImageList Images(Color color)
    {
        ImageList list = new ImageList();
        list.Images.Add(Solid(color));
        return list;
    }

    /// <summary>
    /// Gives nodes r, a and b the same tag "T". Tag settings then have a strip to draw, and the
    /// per-tag indexer in PerNode can find key "T".
    /// </summary>
    private static void Tagged(ChartEngine e)
    {
        foreach (string name in new[] { "r", "a", "b" })
            LayoutTests.Node(e, name).Tag = "T";
    }

    /// <summary>
    /// Paints the base and the base plus the change, and returns how many pixels differ.
    /// </summary>
    private static int Change(Action<ChartEngine, HierarchySettings> setup, Action<ChartEngine, HierarchySettings> change)
    {
        // One engine serves both paints, so the change is layered on top of the setup rather than
        // applied to a fresh default. Painting before the change captures the base picture. The
        // result is the count returned by Diff, and callers require it to be above zero.
        ChartEngine e = LayoutTests.Engine();
        setup(e, e.Settings);
        Bitmap before = LayoutTests.Paint(e);
        change(e, e.Settings);
        return LayoutTests.Diff(before, LayoutTests.Paint(e));
    }

    /// <summary>
    /// A no-op, used as the base for plain entries and as the setup when a theory passes none.
    /// </summary>
    private static readonly Action<ChartEngine, HierarchySettings> None = (e, s) => { };

    /// <summary>
    /// Each entry on its own, starting from the default engine, must alter the picture. Where a
    /// value only shows under a type, the entry sets the value and then the type, as with Stock and
    /// Image. The entry keyed "Chart_Border3DStyle" sets the shape to Rectangle3D, and ChartOver
    /// reuses it as the base for the style change.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Chart = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "Chart_BackgroundType", (e, s) => s.Chart_BackgroundType = BackgroundType.None },
        { "Chart_BackgroundStock", (e, s) => { s.Chart_BackgroundStock = BackgroundTemplate.Abstract; Assert.Equal(BackgroundTemplate.Abstract, s.Chart_BackgroundStock); s.Chart_BackgroundType = BackgroundType.Stock; } },
        { "Chart_BackgroundImage", (e, s) => { s.Chart_BackgroundImage = Solid(Color.Red); s.Chart_BackgroundType = BackgroundType.Image; } },
        { "Chart_BorderShape", (e, s) => s.Chart_BorderShape = BorderShapeType.SolidRectangle },
        { "Chart_Border3DStyle", (e, s) => s.Chart_BorderShape = BorderShapeType.Rectangle3D },
        { "Chart_Style ThreeD", (e, s) => s.Chart_Style = ChartStyleType.ThreeD },
        { "Chart_Style Shaded", (e, s) => s.Chart_Style = ChartStyleType.Shaded },
        { "ShowRootLines", (e, s) => s.ShowRootLines = false },
        { "ShowText", (e, s) => s.ShowText = false },
        { "Connector_Type Direct", (e, s) => s.Connector_Type = ConnectorLineType.Direct },
        { "Connector_Type Hook", (e, s) => s.Connector_Type = ConnectorLineType.Hook },
        { "Connector_Type None", (e, s) => s.Connector_Type = ConnectorLineType.None },
        { "Connector_StartCap", (e, s) => s.Connector_StartCap = ConnectorCapStyleType.ArrowAnchor },
        { "Connector_EndCap", (e, s) => s.Connector_EndCap = ConnectorCapStyleType.RoundAnchor },
        { "Connector_Brush", (e, s) => s.Connector_Brush.Color1 = Color.Red },
    };

    /// <summary>
    /// Settings that show only over another: a tiled image, a border, a 3D or shaded style.
    /// </summary>
    private static readonly Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>> ChartOver = new Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>>()
    {
        { "Chart_BackgroundTile", Tuple.Create(Chart["Chart_BackgroundImage"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart_BackgroundTile = false)) },
        { "Chart_BorderBrush", Tuple.Create(Chart["Chart_BorderShape"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart_BorderBrush.Color1 = Color.Red)) },
        { "Chart_Border3DStyle", Tuple.Create(Chart["Chart_Border3DStyle"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart_Border3DStyle = Border3DStyleType.Sunken)) },
        { "Chart3D_Depth", Tuple.Create(Chart["Chart_Style ThreeD"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart3D_Depth = 20)) },
        { "Chart3D_Angle", Tuple.Create(Chart["Chart_Style ThreeD"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart3D_Angle = 20)) },
        { "Chart3D_Brush4LeftList", Tuple.Create(Chart["Chart_Style ThreeD"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart3D_Brush4LeftList.Add(Red()))) },
        { "Chart3D_Brush4TopList", Tuple.Create(Chart["Chart_Style ThreeD"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart3D_Brush4TopList.Add(Red()))) },
        { "Chart3D_Show3DText", Tuple.Create(Chart["Chart_Style ThreeD"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Chart3D_Show3DText = true)) },
        { "Node_Brush4ShadeList", Tuple.Create(Chart["Chart_Style Shaded"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Node_Brush4ShadeList.Add(Red()))) },
    };

    /// <summary>
    /// Entries add an item to a node list setting. Background values go together with their
    /// matching BackgroundType item, so the stock or image is actually used.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Node = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "Node_BackgroundTypeList None", (e, s) => s.Node_BackgroundTypeList.Add(BackgroundType.None) },
        { "Node_BackgroundStockList", (e, s) => { s.Node_BackgroundStockList.Add(BackgroundTemplate.Abstract); s.Node_BackgroundTypeList.Add(BackgroundType.Stock); } },
        { "Node_BackgroundImageList", (e, s) => { s.Node_BackgroundImageList = Images(Color.Red); s.Node_BackgroundTypeList.Add(BackgroundType.Image); } },
        { "Node_BackgroundBrushList", (e, s) => s.Node_BackgroundBrushList.Add(Red()) },
        { "Node_BorderShapeList Dashed", (e, s) => s.Node_BorderShapeList.Add(BorderShapeType.DashedRectangle) },
        { "Node_BorderShapeList 3D", (e, s) => s.Node_BorderShapeList.Add(BorderShapeType.Rectangle3D) },
        { "Node_BorderShapeList Gradient", (e, s) => s.Node_BorderShapeList.Add(BorderShapeType.GradientRectangle) },
        { "Node_BorderShapeList Circle", (e, s) => s.Node_BorderShapeList.Add(BorderShapeType.Circle) },
        { "Node_BorderShapeList None", (e, s) => s.Node_BorderShapeList.Add(BorderShapeType.None) },
        { "Node_BorderBrushList", (e, s) => s.Node_BorderBrushList.Add(Red()) },
    };

    /// <summary>
    /// Tiling and image transparency are applied over the red image background from Node, and the
    /// 3D border style over the Rectangle3D shape, so each change has something to act on.
    /// </summary>
    private static readonly Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>> NodeOver = new Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>>()
    {
        { "Node_BackgroundTile", Tuple.Create(Node["Node_BackgroundImageList"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Node_BackgroundTile = true)) },
        { "Node_ImageTransparency", Tuple.Create(Node["Node_BackgroundImageList"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Node_ImageTransparency = 6)) },
        { "Node_Border3DStyleList", Tuple.Create(Node["Node_BorderShapeList 3D"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Node_Border3DStyleList.Add(Border3DStyleType.Sunken))) },
    };

    /// <summary>
    /// Font entries use an italic serif so the glyphs differ from the default. The exclude pattern
    /// "Boss|line" is applied as plain text to the default engine's nodes.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Text = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "Title_FontList", (e, s) => s.Title_FontList.Add(new HierarchyFont(new Font(FontFamily.GenericSerif, 10, FontStyle.Italic))) },
        { "Title_BrushList", (e, s) => s.Title_BrushList.Add(Red()) },
        { "Title_HorizontalAlign", (e, s) => s.Title_HorizontalAlign = AlignHorizontalType.Left },
        { "Title_VerticalAlign", (e, s) => s.Title_VerticalAlign = AlignVerticalType.Bottom },
        { "Text_FontList", (e, s) => s.Text_FontList.Add(new HierarchyFont(new Font(FontFamily.GenericSerif, 10, FontStyle.Italic))) },
        { "Text_BrushList", (e, s) => s.Text_BrushList.Add(Red()) },
        { "Text_HorizontalAlign", (e, s) => s.Text_HorizontalAlign = AlignHorizontalType.Left },
        { "Text_VerticalAlign", (e, s) => s.Text_VerticalAlign = AlignVerticalType.Top },
        { "Text_Size", (e, s) => s.Text_Size = 30 },
        { "Text_Pattern2Exclude", (e, s) => s.Text_Pattern2Exclude = "Boss|line" },
        { "Node_IsDataHasText", (e, s) => s.Node_IsDataHasText = false },
        { "Node_IsSpaceNewLine", (e, s) => s.Node_IsSpaceNewLine = true },
        { "Node_HyperlinkEnabled", (e, s) => s.Node_HyperlinkEnabled = true },
    };

    /// <summary>
    /// Text_UseBrush4Lines gets a red line brush as its base, so switching the flag on changes
    /// colour. Node_HyperlinkEnabledList starts from links enabled, then adds a false item.
    /// </summary>
    private static readonly Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>> TextOver = new Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>>()
    {
        { "Text_UseBrush4Lines", Tuple.Create((Action<ChartEngine, HierarchySettings>)((e, s) => s.Text_Brush4LinesList.Add(Red())), (Action<ChartEngine, HierarchySettings>)((e, s) => s.Text_UseBrush4Lines = true)) },
        { "Node_HyperlinkEnabledList", Tuple.Create(Text["Node_HyperlinkEnabled"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Node_HyperlinkEnabledList.Add(false))) },
    };

    /// <summary>
    /// These run after Tagged (see TagSettingChangesDrawing), so every change lands on a drawn tag
    /// strip.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Tag = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "Tag_Visible", (e, s) => s.Tag_Visible = false },
        { "Tag_Width", (e, s) => s.Tag_Width = 45 },
        { "Tag_FontList", (e, s) => s.Tag_FontList.Add(new HierarchyFont(new Font(FontFamily.GenericSerif, 10, FontStyle.Italic))) },
        { "Tag_BrushList", (e, s) => s.Tag_BrushList.Add(Red()) },
        { "Tag_BackgroundBrushList", (e, s) => s.Tag_BackgroundBrushList.Add(Red()) },
        { "Tag_HorizontalAlign", (e, s) => s.Tag_HorizontalAlign = AlignHorizontalType.Left },
        { "Tag_VerticalAlign", (e, s) => s.Tag_VerticalAlign = AlignVerticalType.Top },
    };

    /// <summary>
    /// PhotoSettingChangesDrawing first gives every node a Solid photo, so setting
    /// Photo_Image4Nodes to null removes it. The level and node image lists use yellow so they
    /// differ from that red photo. The ImageKey case adds key "k" to the engine's existing
    /// Photo_ImageList4Nodes.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Photo = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "Photo_Image4Nodes", (e, s) => s.Photo_Image4Nodes = null },
        { "Photo_ImageList4Levels", (e, s) => s.Photo_ImageList4Levels = Images(Color.Yellow) },
        { "Photo_ImageList4Nodes ImageIndex", (e, s) => { s.Photo_ImageList4Nodes = Images(Color.Yellow); LayoutTests.Node(e, "a").ImageIndex = 0; } },
        { "Photo_ImageList4Nodes ImageKey", (e, s) => { s.Photo_ImageList4Nodes.Images.Add("k", Solid(Color.Yellow)); LayoutTests.Node(e, "a").ImageKey = "k"; } },
        { "Photo_Size", (e, s) => s.Photo_Size = 80 },
        { "Photo_HorizontalAlign", (e, s) => s.Photo_HorizontalAlign = AlignHorizontalType.Left },
        { "Photo_VerticalAlign", (e, s) => s.Photo_VerticalAlign = AlignVerticalType.Top },
        { "Photo_Transparency", (e, s) => s.Photo_Transparency = 6 },
    };

    /// <summary>
    /// The margin is tested over left alignment, so the photo sits against an edge where the margin
    /// can move it.
    /// </summary>
    private static readonly Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>> PhotoOver = new Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>>()
    {
        { "Photo_Margin", Tuple.Create(Photo["Photo_HorizontalAlign"], (Action<ChartEngine, HierarchySettings>)((e, s) => s.Photo_Margin = 20)) },
    };

    /// <summary>
    /// The two right and left button images also switch on ShowExpandRightCollapseLeft within the
    /// same change. ButtonAreaLiesPastTheNode shows that the extra buttons get an area only when
    /// that flag is set.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> Buttons = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "ShowExpandCollapse", (e, s) => s.ShowExpandCollapse = false },
        { "ShowExpandRightCollapseLeft", (e, s) => s.ShowExpandRightCollapseLeft = true },
        { "Button_Expand", (e, s) => s.Button_Expand = Solid(Color.Red, 16) },
        { "Button_Collapse", (e, s) => s.Button_Collapse = Solid(Color.Red, 16) },
        { "Button_ExpandRight", (e, s) => { s.ShowExpandRightCollapseLeft = true; s.Button_ExpandRight = Solid(Color.Red, 16); } },
        { "Button_CollapseLeft", (e, s) => { s.ShowExpandRightCollapseLeft = true; s.Button_CollapseLeft = Solid(Color.Red, 16); } },
    };

    /// <summary>
    /// Per node and per tag settings, through HierarchyData's Nodes and Tags indexers.
    /// </summary>
    private static readonly Dictionary<string, Action<ChartEngine, HierarchySettings>> PerNode = new Dictionary<string, Action<ChartEngine, HierarchySettings>>()
    {
        { "BackgroundType", (e, s) => new HierarchyNodes(ref e)["a"].BackgroundType = BackgroundType.None },
        { "BackgroundStock", (e, s) => { HierarchyNode n = new HierarchyNodes(ref e)["a"]; n.BackgroundStock = BackgroundTemplate.Abstract; n.BackgroundType = BackgroundType.Stock; } },
        { "BackgroundImage", (e, s) => { HierarchyNode n = new HierarchyNodes(ref e)["a"]; n.BackgroundImage = Solid(Color.Red); n.BackgroundType = BackgroundType.Image; } },
        { "BackgroundBrush", (e, s) => new HierarchyNodes(ref e)["a"].BackgroundBrush.Color1 = Color.Red },
        { "BackgroundBrush4Tag", (e, s) => new HierarchyNodes(ref e)["a"].BackgroundBrush4Tag.Color1 = Color.Red },
        { "Tags BackgroundBrush", (e, s) => new HierarchyTags(ref e)["T"].BackgroundBrush.Color1 = Color.Red },
    };

    /// <summary>
    /// xUnit calls this once per theory with the part string from MemberData. Each key becomes a
    /// one-element row. Over keys gain the suffix " over", which lets a plain and an over case
    /// share a name, as "Chart_Border3DStyle" does. Tag, Buttons and PerNode have no over table. A
    /// part that is not in the map throws KeyNotFoundException.
    /// </summary>
    public static IEnumerable<object[]> Names(string part)
    {
        Dictionary<string, IEnumerable<string>> parts = new Dictionary<string, IEnumerable<string>>()
        {
            { "Chart", Chart.Keys.Concat(ChartOver.Keys.Select(k => k + " over")) },
            { "Node", Node.Keys.Concat(NodeOver.Keys.Select(k => k + " over")) },
            { "Text", Text.Keys.Concat(TextOver.Keys.Select(k => k + " over")) },
            { "Tag", Tag.Keys }, { "Photo", Photo.Keys.Concat(PhotoOver.Keys.Select(k => k + " over")) }, { "Buttons", Buttons.Keys }, { "PerNode", PerNode.Keys },
        };
        return parts[part].Select(k => new object[] { k });
    }

    /// <summary>
    /// over may be null for the Tag, Buttons and PerNode theories. This is harmless there because
    /// those names never end in " over", so only plain is read.
    /// </summary>
    private static void AssertChanges(Dictionary<string, Action<ChartEngine, HierarchySettings>> plain, Dictionary<string, Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>>> over, string name, Action<ChartEngine, HierarchySettings> setup = null)
    {
        setup = setup ?? None;
        // Removing the five characters of " over" recovers the table key; for example
        // "Chart3D_Depth over" becomes "Chart3D_Depth". A plain name is paired with None as its
        // base.
        Tuple<Action<ChartEngine, HierarchySettings>, Action<ChartEngine, HierarchySettings>> pair = name.EndsWith(" over") ? over[name.Substring(0, name.Length - 5)] : Tuple.Create(None, plain[name]);
        // The part setup runs before the base, and both run before the first paint. The name is
        // passed as the assertion message, so a failure reports which setting drew nothing new.
        Assert.True(Change((e, s) => { setup(e, s); pair.Item1(e, s); }, pair.Item2) > 0, name);
    }

    [Theory, MemberData(nameof(Names), "Chart")]
    public void ChartSettingChangesDrawing(string name)
    {
        AssertChanges(Chart, ChartOver, name);
    }

    [Theory, MemberData(nameof(Names), "Node")]
    public void NodeSettingChangesDrawing(string name)
    {
        AssertChanges(Node, NodeOver, name);
    }

    [Theory, MemberData(nameof(Names), "Text")]
    public void TextSettingChangesDrawing(string name)
    {
        AssertChanges(Text, TextOver, name);
    }

    [Theory, MemberData(nameof(Names), "Tag")]
    public void TagSettingChangesDrawing(string name)
    {
        // Tags must exist before any tag setting can show.
        AssertChanges(Tag, null, name, (e, s) => Tagged(e));
    }

    [Theory, MemberData(nameof(Names), "Photo")]
    public void PhotoSettingChangesDrawing(string name)
    {
        // Every node gets a photo first, so photo position, size and transparency changes have an
        // image to move.
        AssertChanges(Photo, PhotoOver, name, (e, s) => s.Photo_Image4Nodes = Solid(Color.Red));
    }

    [Theory, MemberData(nameof(Names), "Buttons")]
    public void ButtonSettingChangesDrawing(string name)
    {
        AssertChanges(Buttons, null, name);
    }

    [Theory, MemberData(nameof(Names), "PerNode")]
    public void PerNodeSettingChangesDrawing(string name)
    {
        // PerNode's tag entry indexes tag "T", which exists only after Tagged.
        AssertChanges(PerNode, null, name, (e, s) => Tagged(e));
    }

    /// <summary>
    /// Brushes fill what they name: the chart background, a node's background as a gradient built
    /// for the node's own area (a circular one centred on the node), and the connectors.
    /// </summary>
    [Fact]
    public void BrushesFillTheirArea()
    {
        ChartEngine e = LayoutTests.Engine();
        // A red chart background, a red-to-blue linear node gradient and a lime connector three
        // pixels wide make each fill identifiable by colour.
        e.Settings.Chart_BackgroundBrush.Color1 = Color.Red;
        e.Settings.Node_BackgroundBrushList.Add(new HierarchyBrush() { BrushType = BrushType.LinearGradientBrush, Color1 = Color.Red, Color2 = Color.Blue });
        e.Settings.Connector_Brush.Color1 = Color.Lime;
        e.Settings.Connector_Brush.PenWidth = 3;
        Bitmap bmp = LayoutTests.Paint(e);
        // The test expects the point (1, 299) to show the chart background.
        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 299).ToArgb());
        Rectangle r = LayoutTests.Rect(e, "b");
        // Reading two pixels inside node b, near its left and right edges, checks that the
        // gradient spans the node's own rectangle. It should be red at the left, blue at the
        // right, with tolerances for anti-aliasing.
        Color left = bmp.GetPixel(r.X + 2, r.Y + 2), right = bmp.GetPixel(r.Right - 2, r.Y + 2);
        Assert.True(left.R > 200 && left.B < 60 && right.B > 200 && right.R < 60);
        // The point three pixels above the middle of b's top edge is expected to be covered by the
        // three-pixel connector.
        Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(r.X + r.Width / 2, r.Y - 3).ToArgb());
        // The brush is changed in place in the list, and the chart is painted again with a
        // circular gradient. Its Color1, red, must then sit at the node's centre.
        e.Settings.Node_BackgroundBrushList[0].BrushType = BrushType.CircularGradientBrush;
        bmp = LayoutTests.Paint(e);
        Color centre = bmp.GetPixel(r.X + r.Width / 2, r.Y + r.Height / 2);
        Assert.True(centre.R > 200 && centre.B < 60);
    }

    /// <summary>
    /// The tag strip keeps within a round node's outline.
    /// </summary>
    [Fact]
    public void TagStripKeepsToTheNodeShape()
    {
        ChartEngine e = LayoutTests.Engine();
        Tagged(e);
        e.Settings.Tag_BackgroundBrushList.Add(Red());
        e.Settings.Node_BorderShapeList.Add(BorderShapeType.Circle);
        Bitmap bmp = LayoutTests.Paint(e);
        Rectangle r = LayoutTests.Rect(e, "b");
        // Three pixels in from the left edge at mid height lies inside the circle, so the red tag
        // strip must show there.
        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(r.X + 3, r.Y + r.Height / 2).ToArgb());
        // The corner pixel at (1, 1) lies outside a circle drawn in the node's rectangle, so the
        // strip must not reach it.
        Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(r.X + 1, r.Y + 1).ToArgb());
    }

    /// <summary>
    /// The expand button sits just past its node in the chart's direction, outside the node, and
    /// the path and expand-all buttons beside it only with ShowExpandRightCollapseLeft.
    /// </summary>
    [Fact]
    public void ButtonAreaLiesPastTheNode()
    {
        ChartEngine e = LayoutTests.Engine();
        // Node rectangle 100,100,80,40: bottom at 140, left 100, right 180. With the default
        // engine, the button must start below y 140 and fit between x 100 and 180.
        Rectangle node = new Rectangle(100, 100, 80, 40), path, all;
        Rectangle button = e.GetButtonArea(node, 0, out path, out all);
        Assert.True(button.Top > node.Bottom && button.Left > node.Left && button.Right < node.Right);
        Assert.Equal(Rectangle.Empty, path);
        e.Settings.ShowExpandRightCollapseLeft = true;
        // Right-to-left with the extra buttons on: the expand button moves to the left of x 100.
        // The path button must sit above it and the expand-all button below it.
        e.Settings.Chart_Orientation = OrientationType.RightToLeft;
        button = e.GetButtonArea(node, 0, out path, out all);
        Assert.True(button.Right < node.Left && path.Bottom < button.Top && all.Top > button.Bottom);
        e.Settings.ShowExpandCollapse = false;
        // With ShowExpandCollapse off, no area is returned at all, even with the extra buttons
        // switched on.
        Assert.Equal(Rectangle.Empty, e.GetButtonArea(node, 0, out path, out all));
    }

    /// <summary>
    /// The positions text places the photo, the title line and the text band where they are
    /// drawn, and the hover draws an item (underlined when it is a link) and the focus frame and
    /// fill in the level's focus brush, stronger with Node_Highlight.
    /// </summary>
    [Fact]
    public void PositionsAndHoverFollowTheDrawing()
    {
        ChartEngine e = LayoutTests.Engine();
        e.Settings.Photo_Image4Nodes = Solid(Color.Red);
        e.Settings.Photo_HorizontalAlign = AlignHorizontalType.Left;
        Bitmap bmp = LayoutTests.Paint(e);
        // NodeTable is keyed by the tree node's handle as a string. Positions holds fields
        // separated by semicolons, and the first field is a comma list whose third value is used
        // as both the width and the height of the photo.
        DrawnNode a = e.NodeTable[LayoutTests.Node(e, "a").Handle.ToString()];
        string[] p = a.Positions.Split(';');
        int[] photo = p[0].Split(',').Select(int.Parse).ToArray();
        // The pixel two in from the photo's right edge, at half its height, falls in the red half
        // of the Solid image, which confirms the photo is drawn at the reported position. With a
        // photo size of 40 at 5,5, that pixel is at rect + (43, 25).
        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(a.Rect.X + photo[0] + photo[2] - 2, a.Rect.Y + photo[1] + photo[2] / 2).ToArgb());
        Assert.Equal("2", p[3]);
        // The reported offset must leave room for the height in field five inside the node
        // rectangle.
        Assert.InRange(int.Parse(p[1]), 1, a.Rect.Height - int.Parse(p[4]));

        Graphics g = Graphics.FromImage(bmp);
        TreeNode node = a.Node;
        Font f1 = null, f2 = null;
        string text;
        // Item selector 4 yields the text "line two". The title font handed back must be the same
        // object cached in titleFonts under the node's handle.
        e.DrawNodeItem(ref g, ref node, a.Rect, out text, 4, false, 1f, ref f1, ref f2);
        Assert.Equal("line two", text);
        Assert.Same(e.titleFonts[node.Handle.ToString()], f1);
        e.Settings.Node_HyperlinkEnabled = true;
        Bitmap[] titles = new Bitmap[2];
        for (int i = 0; i < 2; i++)
        {
            e.Settings.Node_HyperlinkUnderline = i == 0;
            // Each pass draws on its own clone of the painted bitmap, so the underline setting is
            // the only difference between the two images.
            Graphics h = Graphics.FromImage(titles[i] = (Bitmap)bmp.Clone());
            e.DrawNodeItem(ref h, ref node, a.Rect, out text, 3, false, 1f, ref f1, ref f2);
            h.Dispose();
        }
        Assert.NotEqual(0, LayoutTests.Diff(titles[0], titles[1]));
        e.DrawNodeItem(ref g, ref node, a.Rect, out text, 2, false, 1f, ref f1, ref f2);
        Assert.Equal("A", text);

        e.Settings.Node_Brush4FocusList.Add(new HierarchyBrush() { Color1 = Color.Lime });
        Rectangle r = new Rectangle(10, 10, 40, 40);
        Pen pen = null;
        // Every call draws on a new transparent 60 by 60 bitmap, so pixels left untouched keep
        // alpha 0. The pen variable is captured and passed by ref, so it persists across calls.
        Func<Bitmap> highlight = () =>
        {
            Bitmap b = new Bitmap(60, 60);
            Graphics h = Graphics.FromImage(b);
            e.DrawHighlight(ref h, ref r, ref pen, 0, 1f, true);
            h.Dispose();
            return b;
        };
        bmp = highlight();
        // Column 9 lies just left of the 10,10,40,40 rectangle, where the focus frame is drawn in
        // the level's lime brush. The centre pixel is filled at alpha 40 by default.
        Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(9, 30).ToArgb());
        Assert.Equal(40, bmp.GetPixel(30, 30).A);
        e.Settings.Node_Highlight = 50;
        e.Settings.ShowFocus = false;
        bmp = highlight();
        // Raising Node_Highlight to 50 strengthens the fill to alpha 240. With ShowFocus off, the
        // frame pixel stays unpainted.
        Assert.Equal(240, bmp.GetPixel(30, 30).A);
        Assert.Equal(0, bmp.GetPixel(9, 30).A);
        e.Settings.ShowFocusFill = false;
        // With ShowFocusFill also off, nothing is drawn at the centre.
        Assert.Equal(0, highlight().GetPixel(30, 30).A);
        // Pixel (6, 1) is in the red half of Solid, where the test expects alpha 127 after
        // transparency level 5.
        Assert.Equal(127, ((Bitmap)ChartEngine.ApplyTransparency(Solid(Color.Red), 5)).GetPixel(6, 1).A);
    }

    /// <summary>
    /// A node's control is placed over the node on the chart with its transparency, and the
    /// node's photo and text are drawn under it only with ControlNode.
    /// </summary>
    [Fact]
    public void NodeControlIsPlacedOverItsNode()
    {
        // The form is shown so the chart and its inner view are created and laid out before node
        // bounds are read.
        using (Form form = new Form() { Size = new Size(600, 400) })
        {
            HierarchyWin chart = new HierarchyWin() { Dock = DockStyle.Fill };
            form.Controls.Add(chart);
            form.Show();
            TreeView tv = new TreeView();
            // The child node's text contains a newline, so the node's text area has content to
            // draw under the control.
            tv.Nodes.Add("r", "Root").Nodes.Add("a", "A\nline");
            chart.SetTreeView(tv);
            Panel panel = new Panel();
            HierarchyNode n = chart.GetData().Nodes["a"];
            n.Control = panel;
            n.ControlTransparency = 100;
            HierarchyChart view = chart.hierarchy1;
            Bitmap hidden = new Bitmap(view.Width, view.Height), drawn = new Bitmap(view.Width, view.Height);
            // Captures the node before ControlNode is set. By this point the panel must already be
            // parented to the view, match the node's bounds and carry the transparency as its
            // BackColor alpha.
            view.DrawToBitmap(hidden, new Rectangle(Point.Empty, hidden.Size));
            Assert.Same(view, panel.Parent);
            Assert.Equal(view.GetNodeBounds("a"), panel.Bounds);
            Assert.Equal(100, panel.BackColor.A);
            n.ControlNode = true;
            view.DrawToBitmap(drawn, new Rectangle(Point.Empty, drawn.Size));
            Rectangle r = view.GetNodeBounds("a");
            // Walks every pixel of the node bounds as one index. For an 80-pixel-wide node, index
            // 85 maps to x 5, y 1. Only one differing pixel is needed to show that the photo and
            // text are now drawn under the control.
            Assert.Contains(Enumerable.Range(0, r.Width * r.Height), i => hidden.GetPixel(r.X + i % r.Width, r.Y + i / r.Width) != drawn.GetPixel(r.X + i % r.Width, r.Y + i / r.Width));
        }
    }
}
