/*
 * Tests search and image export on a chart hosted in a real form. Each test runs through
 * WithChart, which builds the form, loads the sample file, shows the form and pumps messages, then
 * passes the chart and its tools to the test body. Search results are compared as comma-joined
 * node names. Locate tests read the shared App.SearchResults and App.SearchIndex, where -1 means
 * no current match and -2 means all matches are highlighted. Export tests draw into bitmaps or
 * files and check that the exporting flag is cleared afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

public class SearchExportTests
{
    /// <summary>
    /// A null list stays null, so it fails an expected "" instead of matching it; an empty list
    /// joins to "".
    /// </summary>
    static string Names(List<TreeNode> nodes)
    {
        return nodes == null ? null : string.Join(",", nodes.Select(n => n.Name));
    }

    /// <summary>
    /// Looks up the node's layout rectangle by its handle string and shifts it by
    /// AutoScrollPosition, which is negative when scrolled, into client coordinates. The node
    /// counts as shown only if its centre is visible: a rectangle at (900, 40, 100, 30) with scroll
    /// (-700, 0) has its centre at (250, 55).
    /// </summary>
    static bool Shown(HierarchyWin chart, TreeNode node)
    {
        HierarchyChart h = chart.hierarchy1;
        // A node that has no layout entry, such as one under a collapsed parent, throws here.
        Rectangle r = h.NodeDataByHandle[node.Handle.ToString()].Rect;
        r.Offset(h.AutoScrollPosition);
        return h.ClientRectangle.Contains(r.X + r.Width / 2, r.Y + r.Height / 2);
    }

    static void WithChart(System.Action<HierarchyWin, HierarchyTools> test)
    {
        using (Form form = new Form())
        {
            form.Size = new Size(500, 400);
            HierarchyWin chart = new HierarchyWin();
            chart.Dock = DockStyle.Fill;
            form.Controls.Add(chart);
            // An empty string means the load succeeded; any error text shows in the assertion
            // failure.
            Assert.Equal("", chart.GetData().LoadFromXmlFile(StartTests.SampleFile));
            form.Show();
            // Lets the shown form handle its pending layout and paint messages, so nodes have
            // rectangles before the test queries them.
            Application.DoEvents();
            test(chart, chart.GetTools());
        }
    }

    /// <summary>
    /// Title is the first line, text the others; each type and case gives its own matches.
    /// </summary>
    [Fact]
    public void SearchMatchesTitleTextAndCase()
    {
        WithChart((chart, tools) =>
        {
            Assert.Equal("ceo", Names(tools.SearchNode("lovelace")));
            // The default call finds "lovelace", but a case-sensitive search for the same
            // lowercase word finds nothing, so the default is not case-sensitive.
            Assert.Equal("", Names(tools.SearchNode("lovelace", true, SearchType.TitleAndText)));
            Assert.Equal("ceo", Names(tools.SearchNode("LOVELACE", false, SearchType.TextOnly)));
            Assert.Equal("", Names(tools.SearchNode("Lovelace", true, SearchType.TitleOnly)));
            Assert.Equal("cto,dev,ops,acc,hr", Names(tools.SearchNode("o", false, SearchType.TitleOnly)));
            Assert.Equal("hr", Names(tools.SearchNode("P", true, SearchType.TitleOnly)));
            Assert.Equal("ceo,cto", Names(tools.SearchNode("A", true, SearchType.TextOnly)));
        });
    }

    /// <summary>
    /// Locate makes the first match current and scrolls the zoomed chart to each current match;
    /// next and previous stop at the ends; all marks -2.
    /// </summary>
    [Fact]
    public void LocateStepsThroughMatchesAndStopsAtEnds()
    {
        WithChart((chart, tools) =>
        {
            // Zooms in so the chart outgrows the 500 by 400 form and locating a match has to
            // scroll.
            chart.hierarchy1.SetZoomLevel(10);
            Application.DoEvents();
            Assert.Equal("cto,dev,ops,acc,hr", Names(tools.SearchLocate("o", false, SearchType.TitleOnly)));
            Assert.Equal(0, chart.App.SearchIndex);
            Assert.True(Shown(chart, chart.App.SearchResults[0]));
            // At index 0, stepping back returns null instead of wrapping to the last match.
            Assert.Null(tools.SearchLocatePrevious());
            Assert.Equal("dev", tools.SearchLocateNext().Name);
            Assert.Equal("ops", tools.SearchLocateNext().Name);
            Assert.Equal("acc", tools.SearchLocateNext().Name);
            TreeNode last = tools.SearchLocateNext();
            Assert.Equal("hr", last.Name);
            Assert.True(Shown(chart, last));
            // Stepping past the last match returns null and keeps the index at 4.
            Assert.Null(tools.SearchLocateNext());
            Assert.Equal(4, chart.App.SearchIndex);
            Assert.Equal("acc", tools.SearchLocatePrevious().Name);
            Assert.Equal(5, tools.SearchLocateAll().Count);
            Assert.Equal(-2, chart.App.SearchIndex);
            tools.SearchReset();
            Assert.Null(chart.App.SearchResults);
            Assert.Equal(-1, chart.App.SearchIndex);
        });
    }

    /// <summary>
    /// The chart frames the current match, and every match while all are highlighted.
    /// </summary>
    [Fact]
    public void ChartFramesCurrentOrAllMatches()
    {
        WithChart((chart, tools) =>
        {
            // Paints the chart into a 480 by 360 bitmap and checks whether the pixel 2 pixels left
            // of the node's vertical middle has the accent colour.
            System.Func<string, bool> framed = name =>
            {
                using (Bitmap bmp = new Bitmap(480, 360))
                {
                    Graphics g = Graphics.FromImage(bmp);
                    System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
                    chart.App.PaintChart(ref g, ref m, 480, 360, 0);
                    Rectangle r = chart.GetNodeBounds(name);
                    return bmp.GetPixel(r.X - 2, r.Y + r.Height / 2).ToArgb() == ChartDefaults.AccentColor.ToArgb();
                }
            };
            tools.SearchLocate("o", false, SearchType.TitleOnly);
            Assert.True(framed("cto"));
            Assert.False(framed("hr"));
            tools.SearchLocateAll();
            Assert.True(framed("hr"));
            // An exported image is the chart alone.
            Bitmap image;
            // This image is taken while all matches are highlighted, yet the check below expects
            // no accent frame at hr.
            Assert.Equal("", tools.GetChartImage(480, 360, out image));
            // Uses the layout rectangle from NodeTable, the same coordinates GetChartImage draws
            // with.
            Rectangle hrRect = chart.App.NodeTable.Values.First(d => d.Node.Name == "hr").Rect;
            Assert.NotEqual(ChartDefaults.AccentColor.ToArgb(), image.GetPixel(hrRect.X - 2, hrRect.Y + hrRect.Height / 2).ToArgb());
        });
    }

    /// <summary>
    /// A match under a collapsed parent opens the parent so it is laid out.
    /// </summary>
    [Fact]
    public void LocateOpensCollapsedParents()
    {
        WithChart((chart, tools) =>
        {
            TreeNode cfo = chart.FindNode("cfo");
            cfo.Collapse();
            chart.App.RefreshChart();
            // After the collapse and refresh, the first child of cfo has no layout entry.
            Assert.False(chart.hierarchy1.NodeDataByHandle.ContainsKey(cfo.Nodes[0].Handle.ToString()));
            Assert.Equal("acc", Names(tools.SearchLocate("babbage")));
            Assert.True(cfo.IsExpanded);
            Assert.True(chart.hierarchy1.NodeDataByHandle.ContainsKey(cfo.Nodes[0].Handle.ToString()));
        });
    }

    /// <summary>
    /// A search without matches leaves no current match and nothing to step or highlight.
    /// </summary>
    [Fact]
    public void SearchWithoutMatchesHasNoCurrent()
    {
        WithChart((chart, tools) =>
        {
            Assert.Empty(tools.SearchLocate("zebra"));
            Assert.Equal(-1, chart.App.SearchIndex);
            Assert.Null(tools.SearchLocateNext());
            Assert.Null(tools.SearchLocatePrevious());
            // With no matches, SearchLocateAll returns null, while SearchLocate above returns an
            // empty list.
            Assert.Null(tools.SearchLocateAll());
            // An empty query gives an empty list, not null.
            Assert.Empty(tools.SearchNode(""));
        });
    }

    /// <summary>
    /// The whole chart is drawn into a bitmap and into a PNG file that holds the same pixels.
    /// </summary>
    [Fact]
    public void ExportDrawsWholeChartToBitmapAndPng()
    {
        WithChart((chart, tools) =>
        {
            // GetChartSize gives the whole chart's extent, not the visible part, so the export
            // holds every node.
            Rectangle size = tools.GetChartSize();
            Assert.True(size.Width > 0 && size.Height > 0);
            Bitmap image;
            Assert.Equal("", tools.GetChartImage(size.Width, size.Height, out image));
            // The flag must be false again once GetChartImage returns.
            Assert.False(chart.App.Options.IsExporting);
            string path = Path.Combine(Path.GetTempPath(), "search-export-test.png");
            Assert.Equal("", tools.ExportChartToImageFile(path, ImageFormat.Png, size.Width, size.Height));
            using (image)
            using (Bitmap saved = new Bitmap(path))
            {
                Assert.Equal(image.Size, saved.Size);
                HashSet<int> colours = new HashSet<int>();
                // Samples every third pixel in each direction; PNG is lossless, so each sampled
                // pixel must match the bitmap exactly.
                for (int y = 0; y < image.Height; y += 3)
                    for (int x = 0; x < image.Width; x += 3)
                    {
                        Assert.Equal(image.GetPixel(x, y).ToArgb(), saved.GetPixel(x, y).ToArgb());
                        colours.Add(image.GetPixel(x, y).ToArgb());
                    }
                // More than one colour shows that something was drawn on the background.
                Assert.True(colours.Count > 1);
            }
            File.Delete(path);
        });
    }

    /// <summary>
    /// A file that cannot be written gives the error text.
    /// </summary>
    [Fact]
    public void ExportToBadPathReturnsError()
    {
        WithChart((chart, tools) =>
        {
            Rectangle size = tools.GetChartSize();
            // A directory that does not exist makes the export return non-empty error text instead
            // of throwing, and the exporting flag is still cleared.
            Assert.NotEqual("", tools.ExportChartToImageFile("/no/such/dir/chart.png", ImageFormat.Png, size.Width, size.Height));
            Assert.False(chart.App.Options.IsExporting);
        });
    }
}
