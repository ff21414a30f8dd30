using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

public class LayoutTests
{
    /// <summary>
    /// An engine showing Root with A (A1, A2) and B (B1, collapsed); one more level under A1
    /// when deep is set.
    /// </summary>
    internal static ChartEngine Engine(bool deep = false)
    {
        ChartEngine e = new ChartEngine(ChartMode.Win);
        e.Settings = new HierarchySettings(ref e);
        ChartEngine.lastMessage = string.Empty;
        TreeView tv = new TreeView();
        TreeNode root = tv.Nodes.Add("r", "Root\nBig Boss");
        TreeNode a = root.Nodes.Add("a", "A\nline one\nline two");
        TreeNode a1 = a.Nodes.Add("a1", "A1\ny");
        a.Nodes.Add("a2", "A2");
        root.Nodes.Add("b", "B\nz").Nodes.Add("b1", "B1");
        if (deep)
            a1.Nodes.Add("a11", "A11").Nodes.Add("a111", "A111");
        tv.ExpandAll();
        e.SourceTree = tv;
        e.RefreshNodes();
        Node(e, "b").Collapse();
        e.BuildNodeTable();
        return e;
    }

    internal static TreeNode Node(ChartEngine e, string name)
    {
        return e.SourceTree.Nodes.Find(name, true)[0];
    }

    internal static Rectangle Rect(ChartEngine e, string name)
    {
        return e.NodeTable[Node(e, name).Handle.ToString()].Rect;
    }

    internal static Bitmap Paint(ChartEngine e, int width = 400, int height = 300)
    {
        Bitmap bmp = new Bitmap(width, height);
        Graphics g = Graphics.FromImage(bmp);
        Matrix m = new Matrix();
        e.PaintChart(ref g, ref m, width, height, 0);
        g.Dispose();
        return bmp;
    }

    internal static int Diff(Bitmap a, Bitmap b)
    {
        int n = 0;
        for (int x = 0; x < a.Width; x++)
            for (int y = 0; y < a.Height; y++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    n++;
        return n;
    }

    /// <summary>
    /// The job: a three-level tree loaded into the control as the example does is painted with
    /// every node inside its rectangle and a connector into each child.
    /// </summary>
    [Fact]
    public void ControlDrawsTreeAsChart()
    {
        using (Form form = new Form() { Size = new Size(700, 500) })
        {
            HierarchyWin chart = new HierarchyWin() { Dock = DockStyle.Fill };
            form.Controls.Add(chart);
            TreeView tv = new TreeView();
            TreeNode root = tv.Nodes.Add("r", "Root\nBoss");
            root.Nodes.Add("a", "A").Nodes.Add("a1", "A1");
            root.Nodes["a"].Nodes.Add("a2", "A2");
            root.Nodes.Add("b", "B");
            chart.SetTreeView(tv);
            form.Show();
            HierarchyChart view = chart.hierarchy1;
            Bitmap bmp = new Bitmap(view.Width, view.Height);
            view.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));

            Assert.Equal(5, view.NodeDataByHandle.Count);
            Assert.Same(chart.App.NodeTable, view.NodeDataByHandle);
            Color node = ChartDefaults.NodeColor, back = ChartDefaults.BackgroundColor;
            foreach (DrawnNode d in view.NodeDataByHandle.Values)
            {
                Assert.True(new Rectangle(Point.Empty, bmp.Size).Contains(d.Rect));
                Assert.Equal(node.ToArgb(), bmp.GetPixel(d.Rect.X + 3, d.Rect.Y + d.Rect.Height / 2).ToArgb());
                Assert.Equal(back.ToArgb(), bmp.GetPixel(d.Rect.X - 3, d.Rect.Y + d.Rect.Height / 2).ToArgb());
                if (d.Node.Parent == null)
                    continue;
                int x = d.Rect.X + d.Rect.Width / 2, y = d.Rect.Y - 3;
                Assert.Contains(Enumerable.Range(x - 3, 6), i => bmp.GetPixel(i, y).B < 200);
            }
        }
    }

    public static IEnumerable<object[]> Layouts()
    {
        foreach (ChartLayoutType layout in Enum.GetValues(typeof(ChartLayoutType)))
            foreach (OrientationType orientation in Enum.GetValues(typeof(OrientationType)))
                yield return new object[] { layout, orientation };
    }

    /// <summary>
    /// In every layout and orientation the nodes stay inside the area, nodes of a level do not
    /// overlap and each parent stands before its children in the chart's direction.
    /// </summary>
    [Theory, MemberData(nameof(Layouts))]
    public void LayoutKeepsLevelsApartAndParentsFirst(ChartLayoutType layout, OrientationType orientation)
    {
        ChartEngine e = Engine(true);
        e.Settings.Chart_Layout = layout;
        e.Settings.Chart_Orientation = orientation;
        e.Settings.Chart_FixedLevels = 2;
        Paint(e, 500, 400);
        List<DrawnNode> all = e.NodeTable.Values.ToList();
        Assert.Equal(7, all.Count);
        foreach (DrawnNode d in all)
        {
            Assert.True(new Rectangle(0, 0, 500, 400).Contains(d.Rect));
            Assert.DoesNotContain(all, o => o != d && o.Node.Level == d.Node.Level && o.Rect.IntersectsWith(d.Rect));
            if (d.Node.Parent == null)
                continue;
            Rectangle p = e.NodeTable[d.Node.Parent.Handle.ToString()].Rect, c = d.Rect;
            bool before = orientation == OrientationType.TopToBottom ? p.Bottom <= c.Top
                : orientation == OrientationType.BottomToTop ? p.Top >= c.Bottom
                : orientation == OrientationType.LeftToRight ? p.Right <= c.Left : p.Left >= c.Right;
            Assert.True(before, d.Node.Name);
        }
        Assert.Equal(500, e.ChartWidth);
        Assert.Equal(400, e.ChartHeight);
    }

    /// <summary>
    /// FlexiDraw centres a parent over its children, DirectDraw spreads a level evenly, and
    /// FlexiExtended stacks the levels below Chart_FixedLevels under their ancestor.
    /// </summary>
    [Fact]
    public void EachLayoutPlacesByItsRule()
    {
        ChartEngine e = Engine(true);
        e.Settings.Chart_Layout = ChartLayoutType.FlexiDraw;
        e.BuildNodeTable();
        Func<string, int> cx = n => Rect(e, n).X + Rect(e, n).Width / 2;
        Assert.InRange(cx("a") - (cx("a1") + cx("a2")) / 2, -1, 1);

        e.Settings.Chart_Layout = ChartLayoutType.DirectDraw;
        e.BuildNodeTable();
        Assert.Equal(cx("a"), cx("a1"));
        Assert.Equal(cx("b"), cx("a2"));

        e.Settings.Chart_Layout = ChartLayoutType.FlexiExtended;
        e.Settings.Chart_FixedLevels = 2;
        e.BuildNodeTable();
        Assert.Equal(Rect(e, "a").Y, Rect(e, "b").Y);
        Assert.True(Rect(e, "a1").Bottom < Rect(e, "a11").Top && Rect(e, "a11").Bottom < Rect(e, "a111").Top && Rect(e, "a111").Bottom < Rect(e, "a2").Top);
        Assert.True(Rect(e, "a1").X < Rect(e, "a11").X && Rect(e, "a11").X < Rect(e, "a111").X);
    }

    /// <summary>
    /// New data is shown expanded; a collapsed node keeps its place but its descendants leave
    /// the table, and expanding brings them back.
    /// </summary>
    [Fact]
    public void CollapsingRemovesDescendantsFromTable()
    {
        ChartEngine e = Engine();
        Assert.Equal(new[] { "a", "a1", "a2", "b", "r" }, e.NodeTable.Values.Select(d => d.Node.Name).OrderBy(n => n));
        Node(e, "a").Collapse();
        e.RefreshChart();
        Assert.Equal(new[] { "a", "b", "r" }, e.NodeTable.Values.Select(d => d.Node.Name).OrderBy(n => n));
        Node(e, "b").Expand();
        e.RefreshChart();
        Assert.Contains(e.NodeTable.Values, d => d.Node.Name == "b1");
    }

    /// <summary>
    /// The layout settings change the drawing: node size, margins, fixed levels, font limits and
    /// the wide view.
    /// </summary>
    [Theory]
    [InlineData("Node_Size"), InlineData("Node_Margin"), InlineData("Chart_Margin"), InlineData("Chart_FixedLevels")]
    [InlineData("Node_Size4MinimumFont"), InlineData("Node_Size4MaximumFont"), InlineData("Chart_WideView")]
    public void LayoutSettingReachesDrawing(string name)
    {
        Bitmap before = Paint(Engine(true));
        ChartEngine e = Engine(true);
        HierarchySettings s = e.Settings;
        switch (name)
        {
            case "Node_Size": s.Node_Size = 10; break;
            case "Node_Margin": s.Node_Margin = 15; break;
            case "Chart_Margin": s.Chart_Margin = 10; break;
            case "Chart_FixedLevels": s.Chart_FixedLevels = 1; break;
            case "Node_Size4MinimumFont": s.Node_Size4MinimumFont = 12; break;
            case "Node_Size4MaximumFont": s.Node_Size4MaximumFont = 9; s.Node_Size4MinimumFont = 1; break;
            case "Chart_WideView": s.Chart_WideView = true; break;
        }
        Assert.True(Diff(before, Paint(e)) > 50);
    }

    /// <summary>
    /// The whole chart is laid out and drawn into an image of the asked size with the table in
    /// the image's coordinates; one node is drawn alone into a picture of its own.
    /// </summary>
    [Fact]
    public void ExportDrawsWholeChartIntoImage()
    {
        ChartEngine e = Engine();
        Bitmap image;
        Assert.Equal(string.Empty, e.ExportImage(900, 200, out image));
        Assert.Equal(new Size(900, 200), image.Size);
        Rectangle b = Rect(e, "b");
        Assert.True(b.Right > 600 && b.Bottom < 200);
        Assert.Equal(ChartDefaults.NodeColor.ToArgb(), image.GetPixel(b.X + 3, b.Y + b.Height / 2).ToArgb());
        Assert.NotEqual(string.Empty, e.ExportImage(0, 0, out image));

        TreeNode node = Node(e, "a");
        Assert.Equal(string.Empty, e.DrawNodePicture(out image, 200, 200, ref node));
        Assert.Equal(ChartDefaults.NodeColor.ToArgb(), image.GetPixel(25, 100).ToArgb());
        Assert.Equal(ChartDefaults.BackgroundColor.ToArgb(), image.GetPixel(5, 100).ToArgb());
    }

    /// <summary>
    /// A message and a refused setting show their text on the chart while ShowMessages is on.
    /// </summary>
    [Fact]
    public void MessagesAreDrawnOnChart()
    {
        ChartEngine e = Engine();
        Bitmap plain = Paint(e);
        e.Settings.Node_Size = 99;
        Assert.Equal(40, e.Settings.Node_Size);
        Bitmap shown = Paint(e);
        Assert.Contains(Enumerable.Range(4, 100), x => shown.GetPixel(x, 10) != plain.GetPixel(x, 10));
        // Shown once, then gone from the next paint.
        Assert.Equal(0, Diff(plain, Paint(e)));
        e.Settings.ShowMessages = false;
        e.Settings.Node_Size = 99;
        Assert.Equal(0, Diff(plain, Paint(e)));
        e.Settings.ShowMessages = true;
    }
}
