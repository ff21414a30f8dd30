/*
 * Loads the same seven-node tree through each of HierarchyData's loaders: XML file and string, CSV
 * file and string, DataTable, jagged and rectangular arrays, linked HierarchyTables and ODBC
 * databases. Each loader returns an error string that is empty on success, and AssertTree checks
 * that string first and then the chart's ChartEngine. xUnit builds a new instance for every test,
 * so each test gets its own HierarchyWin, which it disposes through IDisposable afterwards. The
 * database tests read their connection string from a file and need a server that the connection
 * string can reach.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

/// <summary>
/// Every loader reads the same three-level tree: names ceo(cto(dev,ops),cfo(acc),hr), texts in capitals.
/// </summary>
public class DataTests : IDisposable
{
    /// <summary>
    /// Written in the form Shape produces: names joined by commas, with each node's children in
    /// parentheses after it; AssertTree upper-cases it to get the expected texts.
    /// </summary>
    const string Tree = "ceo(cto(dev,ops),cfo(acc),hr)";
    /// <summary>
    /// Format template: {0} goes just before the inner element and takes an optional layout
    /// element, and {1} adds attributes to the ceo root node; with both empty it gives the plain
    /// tree.
    /// </summary>
    const string Xml = "<k1336512676>{0}<k1336512608><node id='ceo' text='CEO' tooltiptext='Runs the company'{1}>"
        + "<node id='cto' text='CTO'><node id='dev' text='DEV'/><node id='ops' text='OPS'/></node>"
        + "<node id='cfo' text='CFO'><node id='acc' text='ACC'/></node><node id='hr' text='HR'/></node></k1336512608></k1336512676>";
    /// <summary>
    /// Each row is id, parent id, text, name and tooltip. An empty parent id marks the root, and
    /// only the root has a tooltip.
    /// </summary>
    static readonly string[][] Rows = {
        new[] { "1", "", "CEO", "ceo", "Runs the company" }, new[] { "2", "1", "CTO", "cto", "" },
        new[] { "3", "2", "DEV", "dev", "" }, new[] { "4", "2", "OPS", "ops", "" }, new[] { "5", "1", "CFO", "cfo", "" },
        new[] { "6", "5", "ACC", "acc", "" }, new[] { "7", "1", "HR", "hr", "" } };
    /// <summary>
    /// Column names for the CSV and array tests, in the same order as the fields of Rows.
    /// </summary>
    static readonly string[] Header = { "Id", "ParentId", "text", "value", "tooltip" };

    readonly HierarchyWin chart = new HierarchyWin();
    HierarchyData Data { get { return chart.GetData(); } }
    ChartEngine App { get { return chart.App; } }

    public void Dispose() { chart.Dispose(); }

    /// <summary>
    /// Recursive: for a collection holding cto with children dev and ops, and Name as key, it gives
    /// key(cto) + "(" + "dev,ops" + ")" = "cto(dev,ops)". A leaf gets no parentheses, and an empty
    /// collection gives "".
    /// </summary>
    static string Shape(TreeNodeCollection nodes, Func<TreeNode, string> key)
    {
        return string.Join(",", nodes.Cast<TreeNode>().Select(n => key(n) + (n.Nodes.Count > 0 ? "(" + Shape(n.Nodes, key) + ")" : "")));
    }

    /// <summary>
    /// The engine shows the loaded tree: names and texts of all nodes, the root's tooltip, and a node table entry per node.
    /// </summary>
    void AssertTree(string error, string shape = Tree, bool tooltip = true)
    {
        // The error a loader returned must be empty; passing "" checks only the tree that is
        // already loaded.
        Assert.Equal("", error);
        // The engine must be showing its own SourceTree and not a TreeView set from outside.
        Assert.Same(App.SourceTree.Nodes, App.CurrentNodes);
        Assert.Equal(shape, Shape(App.CurrentNodes, n => n.Name));
        Assert.Equal(shape.ToUpper(), Shape(App.CurrentNodes, n => n.Text));
        if (tooltip) Assert.Equal("Runs the company", App.CurrentNodes[0].ToolTipText);
        // The count comes from the shape: splitting the default shape on ',', '(' and ')' leaves 7
        // non-empty names (ceo, cto, dev, ops, cfo, acc, hr), and NodeTable must hold exactly that
        // many entries.
        Assert.Equal(shape.Split(',', '(', ')').Count(n => n.Length > 0), App.NodeTable.Count);
        // Each NodeTable key must be the string form of its own node's handle.
        Assert.All(App.NodeTable, p => Assert.Equal(p.Key, p.Value.Node.Handle.ToString()));
    }

    /// <summary>
    /// Uses a fixed name in the temp folder, so later runs overwrite the same file.
    /// </summary>
    static string Temp(string name, string[] lines)
    {
        string file = Path.Combine(Path.GetTempPath(), "hierarchy-" + name);
        File.WriteAllLines(file, lines);
        return file;
    }

    [Fact]
    public void XmlFileAndContentLoadTree()
    {
        // The XML is written to disk as a single line and must load the same as the string form
        // below.
        AssertTree(Data.LoadFromXmlFile(Temp("tree.xml", new[] { string.Format(Xml, "", "") })));
        AssertTree(Data.LoadFromXmlContent(string.Format(Xml, "", "")));
        // Data.Nodes is keyed by node name and NodeControls by handle string; both must return the
        // same object for cfo, the root's second child.
        Assert.Same(Data.Nodes["cfo"], App.NodeControls[App.CurrentNodes[0].Nodes[1].Handle.ToString()]);
    }

    [Fact]
    public void XmlErrorsReturnText()
    {
        AssertTree(Data.LoadFromXmlContent(string.Format(Xml, "", "")));
        // Empty content returns no error and leaves the tree loaded before it in place.
        Assert.Equal("", Data.LoadFromXmlContent(""));
        AssertTree("");
        // An unclosed node element is reported as error text.
        Assert.NotEqual("", Data.LoadFromXmlContent("<k1336512676><k1336512608><node id='x'>"));
        // A file that does not exist is reported in the returned text.
        Assert.NotEqual("", Data.LoadFromXmlFile(Path.Combine(Path.GetTempPath(), "hierarchy-none.xml")));
        // The chart's LoadXmlContent is checked through ChartEngine.lastMessage rather than
        // through a return value.
        chart.LoadXmlContent("<k1336512676");
        Assert.Equal("k1336514858", ChartEngine.lastMessage);
    }

    [Fact]
    public void LoadedXmlWritesFileThatLoadsBack()
    {
        // The root gets tag and formerlyname attributes and a text holding an XML line-feed
        // reference, so the round trip must keep all three.
        string xml = string.Format(Xml, "", " tag='board' formerlyname='Chief'").Replace("text='CEO'", "text='CEO&#10;Ada'");
        chart.LoadXmlContent(xml);
        // The XML produced by GetLoadedXml is written to a file and then loaded back from it.
        string file = Temp("export.xml", new[] { chart.GetLoadedXml() });
        Assert.Equal("", Data.LoadFromXmlFile(file));
        TreeNode ceo = App.CurrentNodes[0];
        Assert.Equal("CEO\nAda", ceo.Text);
        // The text is reset so AssertTree's upper-case text check can pass; tag and formerlyname
        // come back as Tag and StateImageKey.
        ceo.Text = "CEO";
        AssertTree("");
        Assert.Equal("board", ceo.Tag);
        Assert.Equal("Chief", ceo.StateImageKey);
    }

    [Fact]
    public void PhotosByFileNameIndexOrKey()
    {
        // On a fresh chart, PhotoSpecification reports nothing to serialize.
        Assert.False(System.ComponentModel.TypeDescriptor.GetProperties(Data)["PhotoSpecification"].ShouldSerializeValue(Data));
        // The image is saved in a pics folder under the base directory, matching the 'pics' value
        // in the layout element.
        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pics");
        Directory.CreateDirectory(dir);
        using (Bitmap b = new Bitmap(4, 4)) b.Save(Path.Combine(dir, "ceo.png"));
        // The layout element goes into slot {0} of Xml, and its second attribute takes the photo
        // mode name.
        string layout = "<k1336512696 k1336512649='pics' k1336512665='{0}'/>";
        AssertTree(Data.LoadFromXmlContent(string.Format(Xml, string.Format(layout, "ByFileName"), " image='ceo.png'")));
        int index = App.CurrentNodes[0].ImageIndex;
        // By file name, the image is added to m_NodeImages under the key index + ":" + file, for
        // example "0:ceo.png" when it is the first image.
        Assert.Equal(index + ":ceo.png", App.m_NodeImages.Images.Keys[index]);
        Assert.Same(App.m_NodeImages, chart.GetSettings().Photo_ImageList4Nodes);
        Assert.Contains("image=\"ceo.png\"", chart.GetLoadedXml());
        // By index, the attribute value becomes the ImageIndex itself; below, by key name, it
        // becomes the ImageKey.
        AssertTree(Data.LoadFromXmlContent(string.Format(Xml, string.Format(layout, "ByIndex"), " image='2'")));
        Assert.Equal(2, App.CurrentNodes[0].ImageIndex);
        AssertTree(Data.LoadFromXmlContent(string.Format(Xml, string.Format(layout, "ByKeyName"), " image='boss'")));
        Assert.Equal("boss", App.CurrentNodes[0].ImageKey);
        // A missing photo file makes the loader return an error that starts with a fixed message.
        Assert.StartsWith("Can not load the node photo.", Data.LoadFromXmlContent(string.Format(Xml, string.Format(layout, "ByFileName"), " image='none.png'")));
    }

    [Fact]
    public void CsvFileAndContentLoadTree()
    {
        // The header line comes first, then one comma-joined line for each row.
        string[] lines = new[] { string.Join(",", Header) }.Concat(Rows.Select(r => string.Join(",", r))).ToArray();
        // The root's tooltip gets a ';', and the loader turns the character given as its second
        // argument into a comma, so the tooltip reads "Runs, the company".
        lines[1] = lines[1].Replace("Runs the company", "Runs; the company");
        // tooltip: false because the expected text differs here; the next line checks it instead.
        AssertTree(Data.LoadFromCsvFile(Temp("tree.csv", lines), ";"), tooltip: false);
        Assert.Equal("Runs, the company", App.CurrentNodes[0].ToolTipText);
        // The content form uses CRLF line ends and a trailing line end, with '#' as the character
        // turned into a comma.
        AssertTree(Data.LoadFromCsvContent(string.Join("\r\n", lines).Replace(";", "#") + "\r\n", "#"), tooltip: false);
        Assert.Equal("Runs, the company", App.CurrentNodes[0].ToolTipText);
        // Empty content with an empty second argument returns no error.
        Assert.Equal("", Data.LoadFromCsvContent("", ""));
        Assert.NotEqual("", Data.LoadFromCsvFile(Path.Combine(Path.GetTempPath(), "hierarchy-none.csv"), ""));
        // A row with two fields under a three-column header is an error.
        Assert.NotEqual("", Data.LoadFromCsvContent("Id,ParentId,text\n1,0", ""));
        // Ids do not have to be numbers and may hold an apostrophe; the row whose parent is O'Neil
        // becomes the root's child.
        Assert.Equal("", Data.LoadFromCsvContent("id,pid,text,name\nO'Neil,,A,a\nb,O'Neil,B,b\n", ""));
        Assert.Equal("B", App.CurrentNodes[0].Nodes[0].Text);
    }

    /// <summary>
    /// The id and parent columns are typed int, and an empty parent id becomes DBNull so the root
    /// has no parent; the column names differ from Header.
    /// </summary>
    static DataTable Table()
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("id", typeof(int));
        dt.Columns.Add("parent", typeof(int));
        foreach (string c in new[] { "title", "code", "tip" }) dt.Columns.Add(c);
        foreach (string[] r in Rows) dt.Rows.Add(r[0], r[1].Length == 0 ? (object)DBNull.Value : r[1], r[2], r[3], r[4]);
        return dt;
    }

    [Fact]
    public void DataTableLoadsTreeAndReportsErrors()
    {
        DataTable dt = Table();
        AssertTree(Data.LoadFromDataTable(ref dt));
        dt = null;
        Assert.Equal("DataTable is null reference.", Data.LoadFromDataTable(ref dt));
        // Clone copies the columns but no rows, which gives the no-rows error.
        dt = Table().Clone();
        Assert.Equal("DataTable no data rows.", Data.LoadFromDataTable(ref dt));
        // A table with a single column is refused with an error text.
        dt = new DataTable();
        dt.Columns.Add("id");
        dt.Rows.Add("1");
        Assert.NotEqual("", Data.LoadFromDataTable(ref dt));
    }

    [Fact]
    public void ArraysLoadTreeWithHeaderRow()
    {
        // The header comes first as a row, followed by the data rows.
        string[][] jagged = new[] { Header }.Concat(Rows).ToArray();
        AssertTree(Data.LoadFromArray(ref jagged));
        // The last three rows stay null after the data, and the rectangular array must still load
        // the same tree.
        string[,] grid = new string[Rows.Length + 3, 5];
        for (int i = 0; i < 5; i++) grid[0, i] = Header[i];
        for (int i = 0; i < Rows.Length; i++) for (int j = 0; j < 5; j++) grid[i + 1, j] = Rows[i][j];
        AssertTree(Data.LoadFromArray(ref grid));
        jagged = null;
        Assert.Equal("Passed Array is null reference.", Data.LoadFromArray(ref jagged));
        // Zero rows gives the first-dimension error, while a header row alone gives the same
        // message as an empty DataTable.
        grid = new string[0, 5];
        Assert.Equal("Array first dimension length is 0.", Data.LoadFromArray(ref grid));
        // Two columns are fewer than the loader accepts.
        jagged = new[] { new[] { "Id", "ParentId" } };
        Assert.StartsWith("Array column length is illegal", Data.LoadFromArray(ref jagged));
        jagged = new[] { Header };
        Assert.Equal("DataTable no data rows.", Data.LoadFromArray(ref jagged));
    }

    [Fact]
    public void TablesLoadTreeThroughForeignAndParentIds()
    {
        // The first call comes before Data.Table is touched; after Clear, the error changes to the
        // one for an empty list.
        Assert.Equal("HierarchyTables object null reference.", Data.LoadFromTables());
        Data.Table.Clear();
        Assert.StartsWith("key value TABLELIST is empty", Data.LoadFromTables());
        // board keeps only the ceo row and dept the other six rows, and ceo's direct children lose
        // their parent id there.
        DataTable board = Table().Clone(), dept = Table();
        board.ImportRow(dept.Rows[0]);
        dept.Rows.RemoveAt(0);
        foreach (DataRow r in dept.Select("[parent] = 1")) r["parent"] = DBNull.Value;
        // A computed column giving every dept row the value 1, which is the board row's id; it is
        // passed as the fourth column name when dept is added below.
        dept.Columns.Add("boss", typeof(int), "1");
        // The top table has id as key, no parent or linking column, title as text, code as name
        // and tip as tooltip, which matches what AssertTree checks.
        HierarchyTable top = Data.Table.Add("board", "id", "", "", "title", "code", null, "tip", null, null, null);
        top.DataTable = board;
        // The child table is linked to board through boss and within itself through parent.
        top.Add("dept", "id", "parent", "boss", "title", "code", null, null, null, null, null).DataTable = dept;
        AssertTree(Data.LoadFromTables());
        // dev comes from the child table three levels down, and its Tag is that table's name.
        Assert.Equal("dept", App.CurrentNodes[0].Nodes[0].Nodes[0].Tag);
        // One table naming a column that does not exist makes the whole load return an error.
        top.Add("more", "id", "", "boss", "nosuch", "code", null, null, null, null, null).DataTable = Table();
        Assert.NotEqual("", Data.LoadFromTables());
    }

    /// <summary>
    /// Read from a fixed path each time it is used; File.ReadAllText throws when the file is
    /// missing.
    /// </summary>
    static string ConnectionString { get { return File.ReadAllText("/tmp/hierarchy-pg/odbc.txt").Trim(); } }

    [Fact]
    public void DatabaseByConnectionString()
    {
        // With only id, parent and text columns, the names are expected to equal the upper-case
        // texts, and there is no tooltip.
        AssertTree(Data.LoadFromDatabase(ConnectionString, DBMSType.Odbc, "org", "id", "parent_id", "title"), Tree.ToUpper(), false);
        // The last argument filters rows, so excluding id 7 drops hr.
        AssertTree(Data.LoadFromDatabase(ConnectionString, DBMSType.Odbc, "org", "id", "parent_id", "title", "code", "id <> 7"), "ceo(cto(dev,ops),cfo(acc))", false);
        // The column-array form with an empty filter maps all five columns, tooltip included.
        AssertTree(Data.LoadFromDatabase(ConnectionString, DBMSType.Odbc, "org", new[] { "id", "parent_id", "title", "code", "tip" }, ""));
        // Replacing 5433 in the connection string with 1 must make the load return an error.
        Assert.NotEqual("", Data.LoadFromDatabase(ConnectionString.Replace("5433", "1"), DBMSType.Odbc, "org", "id", "parent_id", "title"));
        // OleDb and Oracle each return a fixed message.
        Assert.Equal("OleDb is not implemented.", Data.LoadFromDatabase("Provider=SQLOLEDB", DBMSType.OleDb, "org", "id", "parent_id", "title"));
        Assert.Equal("OracleClient is not supported under Mono.", Data.LoadFromDatabase("Data Source=x", DBMSType.Oracle, "org", "id", "parent_id", "title"));
    }

    [Fact]
    public void DatabaseByConnectionAndQuery()
    {
        using (OdbcConnection odbc = new OdbcConnection(ConnectionString))
        {
            DbConnection c = odbc;
            // The query gives all five columns in the mapped order.
            AssertTree(Data.LoadFromDatabase(c, "SELECT id, parent_id, title, code, tip FROM org ORDER BY id"));
            // A computed parent column loads read-only; the roots' parent ids are still written.
            AssertTree(Data.LoadFromDatabase(c, "SELECT id, parent_id::numeric AS parent_id, title, code, tip FROM org ORDER BY id"));
            AssertTree(Data.LoadFromDatabase(c, "org", "id", "parent_id", "title"), Tree.ToUpper(), false);
            // With the code column the names come from it, but there is still no tooltip.
            AssertTree(Data.LoadFromDatabase(c, "org", "id", "parent_id", "title", "code", ""), Tree, false);
            AssertTree(Data.LoadFromDatabase(c, "org", "id", "parent_id", "title", "code", "", "tip", ""));
            AssertTree(Data.LoadFromDatabase(c, "org", new[] { "id", "parent_id", "title", "code", "tip" }, "id > 0"));
            // An unknown table comes back as error text.
            Assert.NotEqual("", Data.LoadFromDatabase(c, "SELECT * FROM nosuch"));
        }
        // A null connection and a connection with no connection string each return their own
        // message.
        Assert.Equal("No Connection property instance.", Data.LoadFromDatabase(null, "SELECT 1"));
        Assert.StartsWith("No db connection", Data.LoadFromDatabase(new OdbcConnection(), "SELECT 1"));
        // A connection that cannot open returns an error.
        Assert.NotEqual("", Data.LoadFromDatabase(new OdbcConnection(ConnectionString.Replace("5433", "1")), "SELECT 1"));
    }

    [Fact]
    public void TreeViewAndNodesSetAndGet()
    {
        Data.LoadFromXmlContent(string.Format(Xml, "", ""));
        TreeView tv = new TreeView();
        tv.Nodes.Add("x", "X");
        // Once SetTreeView is called, the engine works on that view's nodes.
        chart.SetTreeView(tv);
        Assert.Same(tv, chart.GetTreeView());
        Assert.Same(tv.Nodes, App.CurrentNodes);
        // Loading while the outside view is set, and then handing the returned nodes back, gives
        // the engine a different collection, its SourceTree, which still holds the whole tree.
        Data.LoadFromXmlContent(string.Format(Xml, "", ""));
        TreeNodeCollection loaded = chart.GetTreeNodes();
        chart.SetTreeNodes(loaded);
        Assert.NotSame(loaded, App.CurrentNodes);
        AssertTree("");
        // Clearing the view leaves GetTreeNodes empty.
        chart.SetTreeView(null);
        Assert.Empty(chart.GetTreeNodes());
    }
}
