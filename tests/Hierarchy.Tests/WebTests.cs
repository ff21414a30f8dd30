using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using ZenviZo.Hierarchy;

/// <summary>
/// Serves the example site (web/) in-process: default.aspx as a user gets it, and Test.aspx, the same
/// page that gives its chart a test licence and takes the drill-down mode, node tooltips, height, a web
/// tree, hpRefreshNeeded and a session note (shown in the label) from the query, and has a link button that sets the label.
/// </summary>
public sealed class WebSite : IDisposable
{
    public readonly WebHost Host;
    private readonly string dir = Path.Combine(Path.GetTempPath(), "hcweb-" + Guid.NewGuid().ToString("N"));

    public WebSite()
    {
        string bin = Path.GetDirectoryName(new Uri(typeof(WebSite).Assembly.CodeBase).LocalPath);
        string web = bin;
        while (!File.Exists(Path.Combine(web, "web", "default.aspx")))
            web = Path.GetDirectoryName(web);
        web = Path.Combine(web, "web");
        Directory.CreateDirectory(Path.Combine(dir, "bin"));
        foreach (string file in Directory.GetFiles(bin, "*.dll"))
            File.Copy(file, Path.Combine(dir, "bin", Path.GetFileName(file)));
        foreach (string file in new[] { "default.aspx", "web.config", "sample.xml" })
            File.Copy(Path.Combine(web, file), Path.Combine(dir, file));
        string page = File.ReadAllText(Path.Combine(web, "default.aspx"));
        File.WriteAllText(Path.Combine(dir, "Test.aspx"), page.Replace("<!DOCTYPE html>",
            "<script runat=\"server\">protected override void OnInitComplete(EventArgs e) { base.OnInitComplete(e); WebHost.Unlock(Chart);" +
            " if (Request.QueryString[\"mode\"] != null) Chart.hpDrillDownMode = (DrillDownModeType)Enum.Parse(typeof(DrillDownModeType), Request.QueryString[\"mode\"]);" +
            " Chart.hpShowToolTipNode = Request.QueryString[\"tip\"] != null;" +
            " if (Request.QueryString[\"height\"] != null) Chart.Height = Unit.Parse(Request.QueryString[\"height\"]);" +
            " if (Request.QueryString[\"note\"] != null) Session[\"note\"] = Request.QueryString[\"note\"]; if (Session[\"note\"] != null) Clicked.Text = \"Note: \" + Session[\"note\"];" +
            " if (Request.QueryString[\"tree\"] != null) WebHost.LoadWebTree(Chart); Chart.hpRefreshNeeded = Request.QueryString[\"refresh\"] != null;" +
            " LinkButton link = new LinkButton { ID = \"Link\" }; link.Click += (s, a) => Clicked.Text = \"Link clicked\"; form1.Controls.Add(link);" +
            " }</script>\n<!DOCTYPE html>"));
        Host = WebHost.Start(dir);
    }

    public void Dispose()
    {
        Host.Stop();
        Directory.Delete(dir, true);
    }
}

public class WebTests : IClassFixture<WebSite>
{
    private readonly WebHost host;

    public WebTests(WebSite site)
    {
        host = site.Host;
        host.NewSession();
    }

    private string Get(string page, string query = "")
    {
        Reply reply = host.Send(page, query, null);
        Assert.Equal(200, reply.Status);
        return reply.Text;
    }

    /// <summary>
    /// Posts the page back as the client scripts do: the argument in __EVENTARGUMENT, the value
    /// in __SCRIPTCALLEVENTARGUMENT, and the hidden state fields of the last page; or, with a target,
    /// as that control's __doPostBack does.
    /// </summary>
    private string PostBack(string html, string argument, string value, string target = "")
    {
        StringBuilder form = new StringBuilder("__EVENTTARGET=" + target + "&__EVENTARGUMENT=" + argument + "&__SCRIPTCALLEVENTARGUMENT=" + HttpUtility.UrlEncode(value));
        foreach (Match m in Regex.Matches(html, "name=\"(__VIEWSTATE|__EVENTVALIDATION)\" id=\"\\w+\" value=\"([^\"]*)\""))
            form.Append("&" + m.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value)));
        Reply reply = host.Send("Test.aspx", "", form.ToString());
        Assert.Equal(200, reply.Status);
        return reply.Text;
    }

    private static string[] NodeAreas(string html)
    {
        MatchCollection m = Regex.Matches(html, "class='Floater'[^>]*data-name='(\\w+)'");
        string[] names = new string[m.Count];
        for (int i = 0; i < m.Count; i++) names[i] = m[i].Groups[1].Value;
        Array.Sort(names);
        return names;
    }

    private static string ImageId(string html)
    {
        return Regex.Match(html, "<img src=\"/Test.aspx\\?hchartdemo=initial&amp;hchart_id=([^\"]+)\"").Groups[1].Value;
    }

    /// <summary>
    /// The licence provider refuses, so the example page says so instead of drawing.
    /// </summary>
    [Fact]
    public void UnlicensedPageSaysSo()
    {
        string html = Get("default.aspx");
        Assert.Contains("License not found or invalid!</span>", html);
        Assert.DoesNotContain("hchart_id", html);
    }

    /// <summary>
    /// The page has the title bar, node areas inside the image, and the image, which is served once
    /// from the session, then answered 304 (the browser keeps it).
    /// </summary>
    [Fact]
    public void RendersChartWithNodeAreasAndImage()
    {
        string html = Get("Test.aspx");
        Assert.Contains("<td class='headr' style=\"height: 25px;\">&nbsp;&nbsp;Hierarchy web example</td>", html);
        Assert.Equal(new[] { "acc", "ceo", "cfo", "cto", "dev", "hr", "ops" }, NodeAreas(html));
        Match area = Regex.Match(html, "data-name='ceo'.*?<div class='Node'.*?style=\"left: (\\d+)px; top: (\\d+)px; width: (\\d+)px; height: (\\d+)px;");
        Rectangle rect = new Rectangle(int.Parse(area.Groups[1].Value), int.Parse(area.Groups[2].Value), int.Parse(area.Groups[3].Value), int.Parse(area.Groups[4].Value));
        Assert.True(!rect.IsEmpty && new Rectangle(0, 0, 800, 475).Contains(rect), rect.ToString());
        Assert.Contains("onClick=\"javascript:jsNodeClick('ceo');\"", html);
        Assert.Contains("var hcMenuFlags={", html);

        Reply image = host.Send("Test.aspx", "hchartdemo=initial&hchart_id=" + ImageId(html), null);
        Assert.Equal("image/jpeg", image.Type);
        using (Bitmap bmp = new Bitmap(new MemoryStream(image.Body)))
            Assert.Equal(new Size(800, 475), bmp.Size);
        Assert.Equal(304, host.Send("Test.aspx", "hchartdemo=initial&hchart_id=" + ImageId(html), null).Status);
        // A new render, even within the same second, has an image address of its own.
        Assert.NotEqual(ImageId(html), ImageId(Get("Test.aspx")));

        // With node tooltips, the path (here with an apostrophe) stays a string in the scripts.
        html = Get("Test.aspx/O'Brien", "tip=1");
        Assert.Contains("onmouseover='jsMouseOverEventTooltip(\"Chart\", \"/Test.aspx/O\\u0027Brien\", ", html);
        Assert.Contains("jsMouseOverEventNodeToolTip(this, 'iToolTip1', 0, '/Test.aspx/O\\u0027Brien', ", html);
        // So does a node text with one.
        Assert.Contains("onMouseOver=\"return jsMouseOverEvent('Dan O\\u0027Brien', '');\"", Get("Test.aspx", "tree=1"));
    }

    /// <summary>
    /// A chart that fails to draw (lower than its title bar) drops its own session state, not the page's.
    /// </summary>
    [Fact]
    public void FailedDrawKeepsOtherSessionData()
    {
        Assert.Contains("Note: kept", Get("Test.aspx", "note=kept"));
        Assert.Contains("No chart to display!", Get("Test.aspx", "height=20px"));
        Assert.Contains("Note: kept", Get("Test.aspx"));
    }

    /// <summary>
    /// jsNodeClick reaches heNodeClick with the node, and the page keeps the drawn chart; the link's postback reaches the link.
    /// </summary>
    [Fact]
    public void NodeClickReachesHandler()
    {
        string html = Get("Test.aspx");
        string after = PostBack(html, "jsNodeClick", "cto");
        Assert.Contains("<span id=\"Clicked\">Clicked: cto</span>", after);
        Assert.Equal(ImageId(html), ImageId(after));
        Assert.Contains("<span id=\"Clicked\">Link clicked</span>", PostBack(html, "", "", "Link"));
        // A click on a chart of a web tree reaches heNodeClick too.
        Assert.Contains("Clicked: cto", PostBack(Get("Test.aspx", "tree=1"), "jsNodeClick", "cto"));
        // With hpRefreshNeeded, the data reloaded over the web tree (sample.xml) is the one clicked.
        Assert.Contains("Clicked: hr", PostBack(Get("Test.aspx", "tree=1&refresh=1"), "jsNodeClick", "hr"));
    }

    /// <summary>
    /// Expand all shows every node; toggling a node hides its children and raises heNodeExpandCollapse.
    /// </summary>
    [Fact]
    public void ExpandCollapsePostBacks()
    {
        string html = PostBack(Get("Test.aspx"), "EnableTopNode", "");
        Assert.Equal(7, NodeAreas(html).Length);
        Assert.Contains("expandAll:'11'", html);
        html = PostBack(html, "jsTreeViewCollapseInvoke", "cto");
        Assert.Contains("Expanded or collapsed: cto", html);
        Assert.Equal(new[] { "acc", "ceo", "cfo", "cto", "hr" }, NodeAreas(html));
        Assert.NotEqual("", ImageId(html));
        // A web tree keeps each node's own state: cto is collapsed though its child is not.
        Assert.Equal(new[] { "ceo", "cto", "dan" }, NodeAreas(Get("Test.aspx", "tree=1")));
    }

    /// <summary>
    /// Layout and connector choices of the menu are drawn and kept in the session between postbacks;
    /// Semi-transparent fades the chart until it is turned off.
    /// </summary>
    [Fact]
    public void MenuChangesLayoutAndConnector()
    {
        string html = PostBack(Get("Test.aspx"), "DirectDrawLayout", "");
        Assert.Contains("directDraw:'11',flexiDraw:'',flexiExtended:''", html);
        html = PostBack(html, "MenuConnectorLineHook", "");
        Assert.Contains("connectorAuto:'',connectorDirect:'',connectorHook:'11'", html);
        Assert.Contains("directDraw:'11'", html);
        html = PostBack(html, "jsFormat", "");
        Assert.Contains("<span id=\"Chart\" class=\"ImageStyleSafe\"", html);
        Assert.DoesNotContain("class=\"ImageStyleSafe\"", PostBack(html, "jsFormat", ""));
    }

    /// <summary>
    /// The wheel zoom posts ActualSizeChart with a percent; the next image is drawn that much larger.
    /// </summary>
    [Fact]
    public void WheelZoomScalesImage()
    {
        string html = PostBack(Get("Test.aspx"), "ActualSizeChart", "150");
        Assert.Contains("zoomMaximum:300,zoomValue:150}", html);
        Reply image = host.Send("Test.aspx", "hchartdemo=initial&hchart_id=" + ImageId(html), null);
        using (Bitmap bmp = new Bitmap(new MemoryStream(image.Body)))
            Assert.Equal(new Size(1200, 712), bmp.Size);
        // The zoom stops at hpZoomMaximum (300 %).
        html = PostBack(html, "ActualSizeChart", "900");
        image = host.Send("Test.aspx", "hchartdemo=initial&hchart_id=" + ImageId(html), null);
        using (Bitmap bmp = new Bitmap(new MemoryStream(image.Body)))
            Assert.Equal(2400, bmp.Width);
    }

    /// <summary>
    /// Each drill-down mode gives the node area its own click.
    /// </summary>
    [Fact]
    public void DrillDownModeLinks()
    {
        Assert.Contains("data-name='ceo' onClick=\"location.href='default.aspx?ceo';\"", Get("Test.aspx", "mode=NavigateNode"));
        // The link reaches the example page.
        Assert.Contains("<html", Get("default.aspx", "ceo"));
        Assert.Contains("data-name='ceo' onClick=\"location.href=''\"", Get("Test.aspx", "mode=Navigate"));
        Assert.Contains("data-name='ceo' onClick=\"jsNodeClick('ceo');\"", Get("Test.aspx", "mode=JavaScript"));
        Assert.Contains("data-name='ceo' onClick=\"javascript:return;\"", Get("Test.aspx", "mode=Inactive"));
        // A secure base URL gets its slash before the query, as a plain one does.
        Assert.Equal("https://example.com/", new HierarchyWeb { hpDrillDownURL = "https://example.com" }.hpDrillDownURL);
    }
}
