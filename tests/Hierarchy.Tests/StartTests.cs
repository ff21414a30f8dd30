using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

public class StartTests
{
    /// <summary>
    /// The example's sample, copied beside the tests (xunit runs them from a copy, hence CodeBase).
    /// </summary>
    internal static readonly string SampleFile = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(StartTests).Assembly.CodeBase).LocalPath), "sample.xml");

    /// <summary>
    /// Builds the control as the example does, loads the sample, and finds its nodes in the engine.
    /// </summary>
    [Fact]
    public void ExampleHostLoadsSampleIntoEngine()
    {
        using (Form form = new Form())
        {
            HierarchyWin chart = new HierarchyWin();
            chart.Dock = DockStyle.Fill;
            form.Controls.Add(chart);
            Assert.Equal("", chart.GetData().LoadFromXmlFile(SampleFile));
            form.Show();
            Assert.Same(chart.App.SourceTree.Nodes, chart.App.CurrentNodes);
            Assert.Equal("ceo", chart.App.CurrentNodes[0].Name);
            Assert.NotNull(chart.FindNode("acc"));
            Assert.Same(chart.hierarchy1, chart.App.HostedCharts[0]);
            // New data loaded into the shown chart is painted at once.
            Application.DoEvents();
            using (Bitmap before = MouseTests.Shot(chart.hierarchy1, "ceo"))
            {
                chart.LoadXmlContent(File.ReadAllText(SampleFile).Replace("Chief Executive", "Executive Chief"));
                Application.DoEvents();
                Assert.NotEqual(0, LayoutTests.Diff(before, MouseTests.Shot(chart.hierarchy1, "ceo")));
            }
            // New data is shown whole; a refresh keeps what the user collapsed.
            Assert.Equal(7, chart.App.NodeTable.Count);
            chart.FindNode("cto").Collapse();
            chart.Refresh();
            Assert.Equal(5, chart.App.NodeTable.Count);
        }
    }
}
