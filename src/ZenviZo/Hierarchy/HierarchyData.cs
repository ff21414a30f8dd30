using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using ZenviZo;
#pragma warning disable 1591

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// 이 형식의 인스턴스는 ZenviZo Hierarchy에 바인딩되어 Hierarchy 노드를 제어합니다.
    /// </summary>
    public sealed class HierarchyData
    {
        /// <summary>
        /// Hidden tree that every loader fills and hands to the chart as SourceTree.
        /// </summary>
        private readonly TreeView m_tv = new TreeView();
        private ChartEngine m_Chart;
        private HierarchyNodes m_Nodes;
        private HierarchyTags m_Tags;
        /// <summary>
        /// Counter for generated "nodeN" names, reset to 0 at the start of each load.
        /// </summary>
        private int m_SequenceNumber;
        private HierarchyTable m_Tables;
        private string m_PhotoPath = String.Empty;
        private PhotoSpecificationType m_PhotoSpecification = PhotoSpecificationType.UseCommon;

        internal HierarchyData(ref ChartEngine chart)
        {
            m_Chart = chart;
            m_Nodes = new HierarchyNodes(ref chart);
            m_Tags = new HierarchyTags(ref chart);
        }

        /// <summary>
        /// How the photo files for chart are prepared, default is UseCommon; ByIndex means the photos of 4 levels are stored in a ImageList, so that you can load the photo by index given in XML file.
        /// </summary>
        [DefaultValue(PhotoSpecificationType.UseCommon), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Photo"), Description("How the photos for chart nodes are specified.")]
        public PhotoSpecificationType PhotoSpecification
        {
            get { return m_PhotoSpecification; }
            set { m_PhotoSpecification = value; }
        }

        /// <summary>
        /// Folder path (relative or absolute) of photo files in the system.
        /// </summary>
        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Photo"), Description("Folder path (relative or absolute) of photo files in the system.")]
        public string PhotoPath
        {
            get { return m_PhotoPath; }
            set { m_PhotoPath = value; }
        }

        private void PreparePhoto()
        {
            // An empty path means the application base directory. A relative path is joined to it,
            // and the resolved absolute path overwrites m_PhotoPath, so ExportXml writes the
            // resolved path.
            if (m_PhotoPath.Length == 0)
            {
                m_PhotoPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            else if (!Path.IsPathRooted(m_PhotoPath))
            {
                // Example: "\photos\" becomes BaseDirectory + "photos".
                m_PhotoPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_PhotoPath.Trim('\\', '/'));
            }

            // ByFileName adds images to this list, so it must exist before nodes are read.
            if (m_PhotoSpecification != PhotoSpecificationType.UseCommon && m_Chart.m_NodeImages == null)
            {
                m_Chart.m_NodeImages = new ImageList();
            }
        }

        private string SetNodePhoto(string photo, ref TreeNode node)
        {
            string res = String.Empty;
            // An empty photo value leaves the node's image unchanged.
            if (photo.Length == 0)
            {
                res = "Image photo is Load_Null.";
            }
            else
            {
                try
                {
                    if (m_PhotoSpecification == PhotoSpecificationType.ByFileName)
                    {
                        string path = photo;
                        if (!Path.IsPathRooted(path)) path = Path.Combine(m_PhotoPath, path.TrimStart('\\', '/'));
                        Image img;
                        // The image is copied into a Bitmap and the file image is disposed.
                        // Image.FromFile keeps the file locked until disposal, and the copy does
                        // not.
                        using (Image file = Image.FromFile(path)) img = new Bitmap(file);
                        // The key is "count:photo", for example "3:boss.png". ExportXml finds the
                        // key by the index prefix and writes back the part after the first ':'.
                        m_Chart.m_NodeImages.Images.Add(String.Format("{0}:{1}", m_Chart.m_NodeImages.Images.Count, photo), img);
                        node.ImageIndex = m_Chart.m_NodeImages.Images.Count - 1;
                    }
                    else if (m_PhotoSpecification == PhotoSpecificationType.ByIndex)
                    {
                        // ByIndex requires an integer string. Any other value throws, and the
                        // exception is rethrown below.
                        node.ImageIndex = int.Parse(photo);
                    }
                    else if (m_PhotoSpecification == PhotoSpecificationType.ByKeyName)
                    {
                        node.ImageKey = photo;
                    }
                }
                catch (Exception e)
                {
                    res = e.Message;
                    // Rethrown so the calling loader's catch returns the message. One bad photo
                    // therefore aborts the whole load. With UseCommon no image is set at all.
                    throw new Exception("Can not load the node photo. Message:"+res); // 최상위에서 보고
                }
            }
            return res;
        }

        private void PrepareChartNodes()
        {
            m_Chart.SourceTree = m_tv;
            // The loaders leave every node collapsed, so new data is shown expanded.
            m_tv.ExpandAll();
            m_Chart.RefreshNodes();
            // The selected tooltip node is cleared because the previous tree was replaced.
            if (m_Chart.m_TooltipState != null)
            {
                m_Chart.m_TooltipState.m_SelectedNode = null;
            }
            else
            {
                m_Chart.CreateTooltipState();
            }
        }

        /// <summary>
        /// Read hierarchy ,hierarchy attribute and node information from XML format file.
        /// </summary>
        /// <param name="FilePath">string expression which specifies the file of the XML document to read from </param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromXmlFile(string FilePath)
        {
            string r = string.Empty;
            // An empty path returns an empty string without loading. A null path throws before the
            // try.
            if (FilePath.Length != 0)
            {
                try
                {
                    PreparePhoto();
                    // Cleared before reading. If the load fails, the tree keeps whatever was read
                    // so far and the chart is not refreshed.
                    m_tv.Nodes.Clear();
                    m_SequenceNumber = 0;
                    LoadFromXmlTextReader(new XmlTextReader(FilePath));
                    PrepareChartNodes();
                }
                catch (XmlException e)
                {
                    r = e.Message;
                }
                catch (Exception e)
                {
                    r = e.Message;
                }
            }
            return r;
        }

        /// <summary>
        /// Read hierarchy ,hierarchy attribute and node information from XML format source code.
        /// </summary>
        /// <param name="FileContent">string expression which specifies the XML document to read from </param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromXmlContent(string FileContent)
        {
            string r = string.Empty;
            if (FileContent.Length != 0)
            {
                try
                {
                    PreparePhoto();
                    m_tv.Nodes.Clear();
                    m_SequenceNumber = 0;
                    LoadFromXmlTextReader(new XmlTextReader(new StringReader(FileContent)));
                    PrepareChartNodes();
                }
                catch (XmlException e)
                {
                    r = e.Message;
                }
                catch (Exception e)
                {
                    r = e.Message;
                }
            }
            return r;
        }

        private void LoadFromXmlTextReader(XmlTextReader XmlTxtReader)
        {
            // With no resolver, DTDs and external entities referenced by the document are not
            // fetched.
            XmlTxtReader.XmlResolver = null;
            m_tv.BeginUpdate();
            TreeNode tnParent = null;
            String attributeValue;
            int layoutAttributeCount;
            try
            {
                while (XmlTxtReader.Read())
                {
                    if (XmlTxtReader.NodeType == XmlNodeType.Element)
                    {
                        if (XmlTxtReader.Name == ChartDefaults.ChartElement)
                        {
                            layoutAttributeCount = XmlTxtReader.AttributeCount;
                            if (layoutAttributeCount > 0)
                            {
                                for (int i = 0; i < layoutAttributeCount; i++)
                                {
                                    XmlTxtReader.MoveToAttribute(i);
                                    attributeValue = XmlTxtReader.Value;
                                    if (XmlTxtReader.Name == ChartDefaults.PhotoPathAttribute)
                                    {
                                        m_PhotoPath = attributeValue;
                                    }
                                    else if (XmlTxtReader.Name == ChartDefaults.PhotoSpecificationAttribute)
                                    {
                                        // Only a case-insensitive match with an enum name is
                                        // accepted. Unknown or numeric values leave the current
                                        // specification unchanged instead of reaching Enum.Parse.
                                        string[] names = Enum.GetNames(typeof(PhotoSpecificationType));
                                        string s = attributeValue.ToLower();
                                        foreach (string name in names)
                                        {
                                            if (name.ToLower() == s)
                                            {
                                                m_PhotoSpecification = (PhotoSpecificationType)Enum.Parse(typeof(PhotoSpecificationType), attributeValue, true);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (XmlTxtReader.Name == ChartDefaults.NodesElement)
                        {
                            // The first loop stops at the nodes element. If the document has none,
                            // the whole reader is consumed and no node is added.
                            break;
                        }
                    }
                }
                // Runs again after the chart attributes are read. A relative PhotoPath from the
                // file is then resolved against the base directory, and the ImageList is created
                // if the file changed the specification.
                PreparePhoto();
                while (XmlTxtReader.Read())
                {
                    if (XmlTxtReader.NodeType == XmlNodeType.Element)
                    {
                        if (XmlTxtReader.Name == ChartDefaults.CHARTNODE)
                        {
                            TreeNode tn = new TreeNode();
                            // IsEmptyElement must be read before MoveToAttribute. Once the reader
                            // sits on an attribute it no longer reports the element's emptiness.
                            bool IsEmptyElement = XmlTxtReader.IsEmptyElement;
                            int nodeAttributeCount = XmlTxtReader.AttributeCount;
                            if (nodeAttributeCount > 0)
                            {
                                for (int i = 0; i < nodeAttributeCount; i++)
                                {
                                    XmlTxtReader.MoveToAttribute(i);
                                    string s = XmlTxtReader.Value;
                                    if (XmlTxtReader.Name == ChartDefaults.TEXT)
                                    { tn.Text = s; }
                                    else if (XmlTxtReader.Name == ChartDefaults.ID)
                                    {
                                        // id속성이 없거나 공백인 경우 임의의 id할당
                                        tn.Name=s.Trim().Replace(" ",String.Empty);
                                        // Ids are trimmed and have inner spaces removed. A blank
                                        // id gets a generated "nodeN" name.
                                        if (tn.Name.Length == 0) tn.Name = "node" + (m_SequenceNumber++).ToString();
                                    }
                                    else if (XmlTxtReader.Name == ChartDefaults.TOOLTIPTEXT)
                                    { tn.ToolTipText = s; }
                                    else if (XmlTxtReader.Name == ChartDefaults.IMAGE)
                                    { this.SetNodePhoto(s, ref tn); }
                                    else if (XmlTxtReader.Name == ChartDefaults.FORMERLYNAME)
                                    { tn.StateImageKey = s; }
                                    else if (XmlTxtReader.Name == ChartDefaults.TAG)
                                    { tn.Tag = s; }
                                    else
                                    {
                                        // 추가 속성 값은 text 속성 값으로
                                        if (tn.Text.Length == 0)
                                        {
                                            tn.Text = s;
                                        }
                                        else
                                        {
                                            tn.Text += ChartDefaults.NODESEPARATOR + s;
                                        }
                                    }
                                }
                            }
                            // A node with no id attribute at all also gets a generated "nodeN"
                            // name.
                            if (tn.Name.Length == 0)
                            {
                                tn.Name = "node" + (m_SequenceNumber++).ToString();
                            }

                            if (tnParent != null)
                            {
                                tnParent.Nodes.Add(tn);
                            }
                            else
                            {
                                m_tv.Nodes.Add(tn);
                            }
                            // An empty element has no EndElement, so only a non-empty one becomes
                            // the parent of the following nodes.
                            if (!IsEmptyElement)
                            {
                                tnParent = tn;
                            }
                        }
                    }
                    else if (XmlTxtReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (XmlTxtReader.Name == ChartDefaults.CHARTNODE)
                        {
                            // Closing a node walks one level up. For a top-level node, Parent is
                            // null, so the next node goes back to m_tv.Nodes.
                            tnParent = tnParent.Parent;
                        }
                    }
                    else if (XmlTxtReader.NodeType == XmlNodeType.None)
                    {
                        break;
                    }
                }
            }
            finally
            {
                // tree view end update
                m_tv.EndUpdate();
                // close xml reader
                XmlTxtReader.Close();
            }
        }

        internal string ExportXml(TreeView tv)
        {
            string r = string.Empty;
            if (tv != null)
            {
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
                xmlWriter.Formatting = Formatting.Indented;
                // xml header
                xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

                // chart root
                xmlWriter.WriteStartElement(ChartDefaults.RootElement);

                // chart attributes
                xmlWriter.WriteStartElement(ChartDefaults.ChartElement);
                xmlWriter.WriteAttributeString(ChartDefaults.PhotoPathAttribute, m_PhotoPath);
                xmlWriter.WriteAttributeString(ChartDefaults.PhotoSpecificationAttribute, m_PhotoSpecification.ToString());
                xmlWriter.WriteEndElement();

                // chart nodes, subnodes were treated by recursion
                xmlWriter.WriteStartElement(ChartDefaults.NodesElement);
                // The chart element is written before the nodes element. The XML loader reads
                // chart attributes only until it reaches the nodes element.
                this.WriteXmlNodes(tv.Nodes, xmlWriter);
                xmlWriter.WriteEndElement();

                // end root chart element
                xmlWriter.WriteEndElement();

                // gets the xml string
                r = stringWriter.ToString();

                // all is set
                xmlWriter.Close();
            }
            return r;
        }

        private void WriteXmlNodes(TreeNodeCollection tnc, XmlTextWriter xtw)
        {
            for (int i = 0; i < tnc.Count; i++)
            {
                TreeNode tn = tnc[i];
                xtw.WriteStartElement(ChartDefaults.CHARTNODE);
                xtw.WriteAttributeString(ChartDefaults.TEXT, tn.Text);
                xtw.WriteAttributeString(ChartDefaults.ID, tn.Name);
                xtw.WriteAttributeString(ChartDefaults.TOOLTIPTEXT, tn.ToolTipText);
                string image = string.Empty;
                if (m_PhotoSpecification == PhotoSpecificationType.ByFileName)
                {
                    // With no image, ImageIndex is -1, no key matches, and an empty image
                    // attribute is written.
                    string index = tn.ImageIndex.ToString();
                    foreach (string key in m_Chart.m_NodeImages.Images.Keys)
                    {
                        if (key.StartsWith(index))
                        {
                            image = key.Substring(key.IndexOf(':') + 1);
                            break;
                        }
                    }
                }
                else if (m_PhotoSpecification == PhotoSpecificationType.ByKeyName)
                {
                    image = tn.ImageKey;
                }
                else if (m_PhotoSpecification == PhotoSpecificationType.ByIndex)
                {
                    image = tn.ImageIndex.ToString();
                }
                xtw.WriteAttributeString(ChartDefaults.IMAGE, image);
                xtw.WriteAttributeString(ChartDefaults.FORMERLYNAME, tn.StateImageKey);
                if (tn.Tag != null)
                {
                    xtw.WriteAttributeString(ChartDefaults.TAG, tn.Tag.ToString());
                }
                if (tn.Nodes.Count > 0)
                {
                    this.WriteXmlNodes(tn.Nodes, xtw);
                }
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Read hierarchy node information from csv format file.
        /// </summary>
        /// <param name="FilePath">string expression which specifies the file of the CSV document to read from </param>
        /// <param name="CommaString">comma replace string in original data for exactly comma treated data, it is able to specify string.Empty that there is no special treatment.</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromCsvFile(string FilePath, string CommaString)
        {
            string r = string.Empty;
            if (FilePath.Length != 0)
            {
                try
                {
                    string[] lines = File.ReadAllLines(FilePath);
                    r = LoadFromCsvContent(ref lines, CommaString);
                }
                catch (Exception e)
                {
                    r = e.Message;
                }
            }
            return r;
        }

        /// <summary>
        /// Read hierarchy node information from csv format source code.
        /// </summary>
        /// <param name="FileContent">content of csv format, the first line as header.</param>
        /// <param name="CommaString">comma replace string in original data for exactly comma treated data, it is able to specify string.Empty that there is no special treatment.</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromCsvContent(string FileContent, string CommaString)
        {
            string r = string.Empty;
            if (FileContent.Length != 0)
            {
                // Splits on both CRLF and LF line ends.
                string[] lines = Regex.Split(FileContent, "\r?\n");
                r = LoadFromCsvContent(ref lines, CommaString);
            }
            return r;
        }

        private string LoadFromCsvContent(ref string[] Lines, string CommaString)
        {
            string r = string.Empty;
            try
            {
                PreparePhoto();
                m_tv.Nodes.Clear();
                m_SequenceNumber = 0;
                // The header line names the columns, lowercased. Duplicate names throw inside the
                // try, and the message is returned.
                String[] fields = Lines[0].Split(','); // first line as table header
                int n = fields.GetLength(0);
                DataTable dt = new DataTable();
                for (int i = 0; i < n; i++) { dt.Columns.Add(fields[i].ToLower(), typeof(string)); }
                int m = Lines.GetLength(0);
                for (int i = 1; i < m; i++)
                {
                    // Blank lines are skipped, such as the empty entry after a trailing newline.
                    if (Lines[i].Length == 0) continue;
                    // Fields are split on every comma. A row with fewer fields than the header
                    // throws and ends the load with that message, and extra fields are ignored.
                    fields = Lines[i].Split(',');
                    DataRow dr = dt.NewRow();
                    // Literal commas in the data are expected as CommaString. After splitting they
                    // become COMMAREPLACECHAR.
                    if (CommaString != ChartDefaults.COMMAREPLACECHAR && CommaString.Length!=0) // comma replace
                    {
                        for (int column = 0; column < n; column++)
                        {
                            if (fields[column].Contains(CommaString))
                            {
                                fields[column] = fields[column].Replace(CommaString, ChartDefaults.COMMAREPLACECHAR);
                            }
                        }
                    }
                    for (int column = 0; column < n; column++)
                    {
                        dr[column] = fields[column];
                    }
                    dt.Rows.Add(dr);
                }
                // Every CSV column is a string, so parent ids are compared quoted.
                r = LoadFromDataTable(ref dt);
                PrepareChartNodes();
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Read hierarchy node information from DataTable  
        /// </summary>
        /// <param name="DTable">Reference full filled DataTable, the first column should be ID, the second column should be upper parent ID of current node. The first data rows contain the root nodes whose parent ID is long type 0.</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDataTable(ref DataTable DTable)
        {
            return LoadFromDataTable(ref DTable, true, null);
        }

        private string LoadFromDataTable(ref DataTable DTable, bool IsRootLevel, TreeNodeCollection tnc)
        {
            string r = string.Empty;
            try
            {
                if (IsRootLevel)
                {
                    PreparePhoto();
                    if (DTable == null)
                    {
                        r = "DataTable is null reference.";
                        return r;
                    }
                    else if (DTable.Rows.Count == 0)
                    {
                        r = "DataTable no data rows.";
                        return r;
                    }
                    m_tv.Nodes.Clear();
                }
                #region get table column 1's type code to define parent_nodes's default, then covert nulls
                string filter = "{0}";
                string rootParentId = "0";
                // Column 1 is the parent id. A string or char column is compared quoted and a
                // numeric one unquoted.
                TypeCode typeCode = Type.GetTypeCode(DTable.Columns[1].DataType);
                if (typeCode == TypeCode.Char || typeCode == TypeCode.String)
                {
                    filter = "'{0}'";
                    rootParentId = "0";
                }
                // Example: caption "pid" on a string column gives "[pid]='{0}'", and formatting
                // with 12 gives "[pid]='12'".
                filter = "[" + DTable.Columns[1].Caption + "]=" + filter;
                for (int i = DTable.Rows.Count - 1; i >= 0; i--)
                {
                    // Blank parent ids become "0" so those rows load as roots. This writes into
                    // the caller's DataTable.
                    if (DTable.Rows[i][1].ToString().Length == 0) { DTable.Rows[i][1] = rootParentId; }
                }
                #endregion
                if (IsRootLevel)
                {
                    m_SequenceNumber = 0;
                    // Roots are rows whose parent id is "0". A row whose parent id matches no
                    // row's id never appears.
                    LoadFromDataTable(ref DTable, rootParentId, m_tv.Nodes, filter);
                    PrepareChartNodes();
                }
                else
                {
                    LoadFromDataTable(ref DTable, rootParentId, tnc, filter);
                }
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        private void LoadFromDataTable(ref DataTable dt, string parentId, TreeNodeCollection tnc, string filter)
        {
            // Quotes are doubled so an id such as O'Neil yields the valid filter [pid]='O''Neil'.
            DataRow[] rows = dt.Select(string.Format(filter, parentId.Replace("'", "''")));
            int columnCount = dt.Columns.Count; // total column count
            for (int c = 0; c <= rows.Length - 1; c++)
            {
                DataRow dr = rows[c];
                TreeNode tn = new TreeNode();
                // Columns are positional: 0 is the id, 1 the parent id, 2 the text. The optional
                // columns 3 to 7 (name, tooltip, image, formerly name, tag) are read only if every
                // earlier column exists.
                tn.Text = dr[2].ToString();
                if (columnCount > 3) //id
                {
                    tn.Name = dr[3].ToString().Trim().Replace(" ", String.Empty);
                    if (tn.Name.Length == 0) tn.Name = "node" + (m_SequenceNumber++).ToString();
                    if (columnCount > 4) //tooltiptext
                    {
                        tn.ToolTipText = dr[4].ToString();
                        if (columnCount > 5) //image
                        {
                            SetNodePhoto(dr[5].ToString(), ref tn);
                            if (columnCount > 6) //formerlyname
                            {
                                tn.StateImageKey = dr[6].ToString();
                                if (columnCount > 7) //tags
                                {
                                    tn.Tag = dr[7].ToString();
                                }
                            }
                        }
                    }
                }
                tnc.Add(tn);
                // recursion
                this.LoadFromDataTable(ref dt, dr[0].ToString(), tn.Nodes, filter);
            }
        }

        private static DataTable ReflectionToTable(int columnCount)
        {
            DataTable table = new DataTable();
            int i = 0;
            FieldInfo[] fields = typeof(DTCOLS).GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                FieldInfo field = fields[j];
                if (i >= columnCount) break;
                i++;
                table.Columns.Add(field.GetValue(typeof(DTCOLS)).ToString());
            }
            return table;
        }

        /// <summary>
        /// Read hierarchy node information from each table registered in Table property. The secord table has 4 column at minimum: IdField,ParentIdField,DisplayField,RelationIdFieldInNext; the IdField is the unique field, the the first data row's ParentIdField contain parent id long type 0 as the root nodes. It is treated that referenced relation between registed tables are the same in all tables.
        /// </summary>
        public string LoadFromTables()
        {
            string r = string.Empty;
            try
            {
                PreparePhoto();
                if (m_Tables == null)
                {
                    r = "HierarchyTables object null reference.";
                    return r;
                }
                else if (m_Tables.TABLELIST.Count == 0)
                {
                    r = "key value TABLELIST is empty in HierarchyTables.";
                    return r;
                }
                else
                {
                    m_tv.Nodes.Clear();
                }
                m_SequenceNumber = 0;
                TreeNodeCollection tnc = m_tv.Nodes;
                r = LoadFromTables(ref m_Tables, ref tnc, string.Empty);
                PrepareChartNodes();
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        private string LoadFromTables(ref HierarchyTable HTables, ref TreeNodeCollection tnc, string ForeignId)
        {
            string r = string.Empty;
            try
            {
                if (HTables.TABLELIST == null || HTables.TABLELIST.Count == 0) return r;
                // Each table's own TABLELIST holds its child tables. Recursion descends one table
                // level per node level and stops at an empty list.
                foreach (HierarchyTable ht in HTables.TABLELIST.Values)
                {
                    HierarchyTable table = ht;
                    r = this.LoadFromTable(ref table, ref tnc, ForeignId);
                    if (r.Length != 0) return r;
                    foreach (TreeNode node in tnc)
                    {
                        TreeNodeCollection childNodes = node.Nodes;
                        // recursion each data table
                        r = this.LoadFromTables(ref table, ref childNodes, node.SelectedImageKey);
                        if (r.Length != 0) return r;
                    }
                }
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        private string LoadFromTable(ref HierarchyTable HTable, ref TreeNodeCollection tnc, string ForeignId)
        {
            string r = string.Empty;
            try
            {
                string parentId = string.Empty;
                string filter = string.Empty;
                DataTable table = HTable.dataTable;
                if (table != null)
                {
                    // get parent id column's type code to define parent_nodes's default, then covert nulls
                    string parentIdField = HTable.m_ParentIdField;
                    if (parentIdField != string.Empty)
                    {
                        filter = "{0}";
                        parentId = "0";
                        TypeCode typeCode = Type.GetTypeCode(table.Columns[parentIdField].DataType);
                        if (typeCode == TypeCode.Char || typeCode == TypeCode.String)
                        {
                            filter = "'{0}'";
                            parentId = "0";
                        }
                        filter = "[" + table.Columns[parentIdField].Caption + "]=" + filter;
                        for (int i = table.Rows.Count - 1; i >= 0; i--)
                        {
                            // Blank parent ids become "0" so those rows load as roots. This writes
                            // into the registered table.
                            if (table.Rows[i][parentIdField].ToString().Length == 0) { table.Rows[i][parentIdField] = parentId; }
                        }
                    }
                    if (table != null) this.LoadTableRows(ref HTable, ref table, parentId, tnc, filter, ForeignId);
                }
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        private void LoadTableRows(ref HierarchyTable ht, ref DataTable dt, string parentId, TreeNodeCollection tnc, string filter, string ForeignId)
        {
            TreeNode joinedNode = null;
            // With an empty filter, Select("") returns every row. A table without a ParentIdField
            // therefore loads flat and never recurses. Quotes in the id are doubled so the filter
            // expression stays valid.
            DataRow[] rows = dt.Select(string.Format(filter, parentId.Replace("'", "''")));
            string foreignIdField = ht.m_ForeignIdField;
            for (int c = 0; c <= rows.Length - 1; c++)
            {
                DataRow dr = rows[c];
                TreeNode tn;
                if (foreignIdField != string.Empty && dr[foreignIdField].ToString() != ForeignId)
                {
                    // A row whose foreign id does not match the parent's is skipped. The exception
                    // is the last row of a merged table that already holds text: it still flushes
                    // the merged node, so rows gathered earlier are not lost. Id, tag and name are
                    // then taken from this non-matching row.
                    if (!ht.m_TextField.Contains(":") || c != rows.Length - 1 || !(joinedNode != null && joinedNode.Text != string.Empty))
                    {
                        continue;
                    }
                    tn = joinedNode;
                }
                else
                {
                    // The separator is one character decoded from a single byte in code page 437.
                    // It joins the column values inside one line of a merged node, and the
                    // trailing copy is trimmed after each line.
                    char[] separator = { Encoding.GetEncoding(437).GetChars(new byte[1] { 179 })[0] };
                    // A TextField containing ':' names several columns, and all matching rows are
                    // merged into one node instead of one node per row. The first row writes a
                    // header line of the column names, and each row then appends NODESEPARATOR
                    // plus its values. For "Name:Age" and rows (Kim, 30) and (Lee, 41), the text
                    // is "Name S Age", then NODESEPARATOR + "Kim S 30", then NODESEPARATOR + "Lee
                    // S 41", where S is the separator character.
                    if (ht.m_TextField.Contains(":"))
                    {
                        if (joinedNode == null) joinedNode = new TreeNode();
                        string[] fields = ht.m_TextField.Split(':');
                        if (joinedNode.Text == string.Empty)
                        {
                            foreach (string s in fields)
                            {
                                joinedNode.Text = string.Format("{0}{1}{2}", joinedNode.Text, s, separator[0]);
                            }
                            joinedNode.Text = joinedNode.Text.TrimEnd(separator[0]);
                        }
                        joinedNode.Text += ChartDefaults.NODESEPARATOR;
                        foreach (string s in fields)
                        {
                            joinedNode.Text = string.Format("{0}{1}{2}", joinedNode.Text, dr[s], separator[0]);
                        }
                        joinedNode.Text = joinedNode.Text.TrimEnd(separator[0]);
                        // Only the last selected row adds the merged node. Earlier rows just
                        // accumulate text, so a merged table yields at most one node per call.
                        if (c != rows.Length - 1) continue;
                        tn = joinedNode;
                    }
                    else
                    {
                        tn = new TreeNode();
                        tn.Text = dr[ht.m_TextField].ToString();
                    }
                }
                // SelectedImageKey carries the row's id, not an image key. LoadFromTables passes
                // it back as ForeignId for the child tables of this node.
                if (ht.m_IdField != string.Empty) tn.SelectedImageKey = dr[ht.m_IdField].ToString();
                if (ht.m_TagField != null && ht.m_TagField != string.Empty) tn.Tag = dr[ht.m_TagField].ToString(); else tn.Tag = ht.m_TableName;
                if (ht.m_ValueField != null) tn.Name = dr[ht.m_ValueField].ToString().Trim().Replace(" ", String.Empty);
                else tn.Name = tn.Tag.ToString() + ":" + (ht.m_IdField.Length != 0 ? tn.SelectedImageKey : ForeignId);
                if (ht.m_ToolTipField != null) tn.ToolTipText = dr[ht.m_ToolTipField].ToString();
                if (ht.m_ImageNameField != null) SetNodePhoto(dr[ht.m_ImageNameField].ToString(), ref tn);
                if (ht.m_UrlField != null) tn.StateImageKey = dr[ht.m_UrlField].ToString();
                tnc.Add(tn);
                // recursive
                if (filter != string.Empty) LoadTableRows(ref ht, ref dt, dr[ht.m_IdField].ToString(), tn.Nodes, filter, ForeignId);
            }
        }

        /// <summary>
        /// Read hierarchy node information from two-dimentional string array.
        /// </summary>
        /// <param name="Array">two-dimentional string array of hierarchy format, the first row must be header as 5 columns:id,parent id,text,tooltip text,image. 행 첫 열이 비어있으면 이후 줄 무효, 세 번째 열은 반드시 노드의 표시명을 표현</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromArray(ref string[][] Array)
        {
            string r = string.Empty;
            try
            {
                PreparePhoto();
                if (Array == null)
                {
                    r = "Passed Array is null reference.";
                    return r;
                }
                else if (Array.GetLength(0) == 0)
                {
                    r = "Array first dimension length is 0.";
                    return r;
                }
                int n = Array[0].GetLength(0); // array second dimention column length
                if (n < 3)
                {
                    r = "Array column length is illegal(must be >= 3), the array should be like Hierarchy XML format."; // 최소한 ID, PID, TEXT 속성은 있어야....
                    return r;
                }
                // Only the header row's length is used; its values are ignored. Column names come
                // from DTCOLS fields, capped at n.
                DataTable dt = ReflectionToTable(n);
                for (int i = 1; i < Array.GetLength(0); i++)
                {
                    // The first row with an empty id ends reading, and later rows are ignored.
                    if (string.IsNullOrEmpty(Array[i][0])) break;
                    // A row with more values than columns throws inside the try, and the message
                    // is returned.
                    dt.LoadDataRow(Array[i], true);
                }
                r = LoadFromDataTable(ref dt);
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Read hierarchy node information from two-dimentional string array.
        /// </summary>
        /// <param name="Array">two-dimentional string array of hierarchy format, the first row must be header as 5 columns:id,parent id,text,tooltip text,image. 행 첫 열이 비어있으면 이후 줄 무효, 세 번째 열은 반드시 노드의 표시명을 표현</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromArray(ref string[,] Array)
        {
            string r = string.Empty;
            try
            {
                PreparePhoto();
                if (Array == null)
                {
                    r = "Passed Array is null reference.";
                    return r;
                }
                else if (Array.GetLength(0) == 0)
                {
                    r = "Array first dimension length is 0.";
                    return r;
                }
                int n = Array.GetLength(1); // array second dimention column length
                if (n < 3)
                {
                    r = "Array column length is illegal(must be >= 3), the array should be like Hierarchy XML format."; // 최소한 ID, PID, TEXT 속성은 있어야....
                    return r;
                }
                DataTable dt = ReflectionToTable(n);
                for (int i = 1; i < Array.GetLength(0); i++)
                {
                    if (string.IsNullOrEmpty(Array[i, 0])) break;
                    List<string> values = new List<string>();
                    for (int j = 0; j < n; j++)
                    {
                        values.Add(Array[i, j]);
                    }
                    dt.LoadDataRow(values.ToArray(), true);
                }
                r = LoadFromDataTable(ref dt);
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Quick to loads chart nodes data from a data table in a database.
        /// Note: 1.This method would be phase-out in next version. 2.To read all columns records from a table, use overloaded method with more parameters to set Database connection object(s). 3.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="DBMSType"></param>
        /// <param name="TableName"></param>
        /// <param name="IdField"></param>
        /// <param name="ParentIdField"></param>
        /// <param name="TextField"></param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(string ConnectionString, DBMSType DBMSType,string TableName, string IdField, string ParentIdField, string TextField)
        {
            return this.LoadFromDatabase(ConnectionString, DBMSType, TableName, IdField, ParentIdField, TextField, string.Empty, string.Empty);
        }

        /// <summary>
        /// Quick to loads chart nodes data from a data table in a database.
        /// Note: 1.This method would be phase-out in next version. 2.To read all columns records from a table, use overloaded method with more parameters to set Database connection object(s). 3.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="DBMSType"></param>
        /// <param name="TableName"></param>
        /// <param name="IdField"></param>
        /// <param name="ParentIdField"></param>
        /// <param name="TextField"></param>
        /// <param name="ValueField"></param>
        /// <param name="WhereCondition"></param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(string ConnectionString, DBMSType DBMSType,string TableName, string IdField, string ParentIdField, string TextField, string ValueField, string WhereCondition)
        {
            string r = string.Empty;
            try
            {
                DatabaseReader reader = new DatabaseReader(ConnectionString, DBMSType);
                r = this.LoadFromDatabase(reader.GetConnection(), TableName, IdField, ParentIdField, TextField, ValueField, WhereCondition);
                reader.Close();
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Quick to loads chart nodes data from a data table in a database.
        /// Note: 1.This method would be phase-out in next version. 2.To read all columns records from a table, use overloaded method with more parameters to set Database connection object(s). 3.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="Connection"></param>
        /// <param name="TableName"></param>
        /// <param name="IdField"></param>
        /// <param name="ParentIdField"></param>
        /// <param name="TextField"></param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(DbConnection Connection, string TableName, string IdField, string ParentIdField, string TextField)
        {
            return this.LoadFromDatabase(Connection, TableName, IdField, ParentIdField, TextField, string.Empty, string.Empty);
        }

        /// <summary>
        /// Quick to loads chart nodes data from a data table in a database.
        /// Note: 1.This method would be phase-out in next version. 2.To read all columns records from a table, use overloaded method with more parameters to set Database connection object(s). 3.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="Connection"></param>
        /// <param name="TableName"></param>
        /// <param name="IdField"></param>
        /// <param name="ParentIdField"></param>
        /// <param name="TextField"></param>
        /// <param name="ValueField"></param>
        /// <param name="WhereCondition"></param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(DbConnection Connection, string TableName, string IdField, string ParentIdField, string TextField, string ValueField, string WhereCondition)
        {
            return this.LoadFromDatabase(Connection, TableName, IdField, ParentIdField, TextField, ValueField, WhereCondition, string.Empty, string.Empty);
        }

        /// <summary>
        /// Quick to loads chart nodes data from a data table in a database.
        /// Note: 1.This method would be phase-out in next version. 2.To read all columns records from a table, use overloaded method with more parameters to set Database connection object(s). 3.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(DbConnection Connection, string TableName, string IdField, string ParentIdField, string TextField, string ValueField, string WhereCondition, string ToolTipField, string ImageFileField)
        {
            if (ValueField.Length == 0) ValueField = TextField;
            // Six columns are always selected so LoadFromDataTable finds them by position: id,
            // parent, text, name, tooltip, image. Empty fields become a literal NULL column.
            // Example: "SELECT id,pid,name,name,NULL,NULL FROM emp".
            object[] objs = { IdField, ParentIdField, TextField, ValueField, ToolTipField == string.Empty ? "NULL" : ToolTipField, ImageFileField == string.Empty ? "NULL" : ImageFileField, TableName };
            string query = string.Format("SELECT {0},{1},{2},{3},{4},{5} FROM {6}", objs);
            if (WhereCondition.Length != 0) query += string.Format(" WHERE {0}", WhereCondition);
            return this.LoadFromDatabase(Connection, query);
        }

        /// <summary>
        /// Load hierarchy nodes information from a query recordset.
        /// </summary>
        /// <param name="Connection">Specifies the connection object as an instance of System.Data.Common.DbConnection, the internal does not use this object to execute SQL commands but to query columns of the table used to estabilsh hierarchy structure and display formats</param>
        /// <param name="Query">specifies a sql query, the Recordset must at least columns as follows: ID/Unique, Parent ID, Display Text. The recordset must sorted by ID sequence, otherwise use a string[,] array as data source</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(DbConnection Connection, string Query)
        {
            string r = string.Empty;
            try
            {
                PreparePhoto();
                if (Connection == null)
                {
                    r = "No Connection property instance.";
                    return r;
                }
                else if (Connection.ConnectionString.Length == 0)
                {
                    r = "No db connection, Connection.ConnectionString property returns \"\".";
                    return r;
                }
                DatabaseReader reader = new DatabaseReader(ref Connection);
                // The connection is opened only if it is not already open.
                if (Connection.State != ConnectionState.Open)
                {
                    r = reader.OpenConnection();
                    if (r != string.Empty)
                    {
                        return r;
                    }
                }
                DataTable dt = reader.ReadData(Query);
                r = LoadFromDataTable(ref dt);
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Read the hierarchy node information from specified column fields(their exact Name property values) of a table in a database.
        /// Note: 1.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="ConnectionString">Filename or connection string, the object has its own methods to open and close db connection.</param>
        /// <param name="DBMSType">The Database system type.</param>
        /// <param name="TableName">Table to read.</param>
        /// <param name="FieldsArray">String array which includes the fields of data from the database table to the small tree map, the 1,2,3 elements are fields of ID, ParentID and Text respectively;</param>
        /// <param name="WhereCondition">A string expression appended as the WHERE clause, to filter the record collection.</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(string ConnectionString, DBMSType DBMSType,string TableName, string[] FieldsArray, string WhereCondition)
        {
            string r = string.Empty;
            try
            {
                DatabaseReader reader = new DatabaseReader(ConnectionString, DBMSType);
                r = this.LoadFromDatabase(reader.GetConnection(), TableName, FieldsArray, WhereCondition);
                reader.Close();
            }
            catch (Exception e)
            {
                r = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Read the hierarchy node information from specified column fields(their exact Name property values) of a table in a database.
        /// Note: 1.To combine a customer sql query and read, use LoadFromDatabase(DbConnection Connection,string Query) overload to set Database connection object and a sql query.
        /// </summary>
        /// <param name="Connection">the connection object as an instance of System.Data.Common.DbConnection, the internal does not use this object to execute SQL commands but to query columns of the table used to estabilsh hierarchy structure and display formats</param>
        /// <param name="TableName">Table to read.</param>
        /// <param name="FieldsArray">String array which includes the fields of data from the database table to the small tree map, the 1,2,3 elements are fields of ID, ParentID and Text respectively;</param>
        /// <param name="WhereCondition">A string expression appended as the WHERE clause, to filter the record collection.</param>
        /// <returns>If success, string.Empty returned, on failure, the message text will be retured. Use code try...catch for error catch.</returns>
        public string LoadFromDatabase(DbConnection Connection, string TableName, string[] FieldsArray, string WhereCondition)
        {
            StringBuilder query = new StringBuilder("SELECT ");
            foreach (string s in FieldsArray)
            {
                query.AppendFormat("{0},", s);
            }
            // The order of FieldsArray decides each column's role, because LoadFromDataTable reads
            // columns by position.
            string sql = query.ToString().TrimEnd(',') + " FROM " + TableName;
            if (WhereCondition.Length != 0) sql += string.Format(" WHERE {0}", WhereCondition);
            return this.LoadFromDatabase(Connection, sql);
        }

        /// <summary>
        /// Expands all hierarchy nodes.
        /// </summary>
        public void ExpandAll()
        {
            if (!m_Chart.m_Initialized)
            {
                m_Chart.HostedCharts[0].HostWindow.OnExpandAllClick(null, null);
                return;
            }
            if (m_Chart.SourceTree == null) return;
            m_Chart.ExpandAll();
            m_Chart.m_TooltipState.ChartChanged = true;
        }

        /// <summary>
        /// Collapses all hierarchy nodes.
        /// </summary>
        public void CollapseAll()
        {
            if (!m_Chart.m_Initialized)
            {
                m_Chart.HostedCharts[0].HostWindow.OnCollapseAllClick(null, null);
                return;
            }
            if (m_Chart.SourceTree == null) return;
            m_Chart.CollapseAll();
            m_Chart.m_TooltipState.ChartCollapsed = true;
        }

        /// <summary>
        /// 계층 구조 및 노드들을 제어할 수 있는 Hierarchy 컬렉션을 나타냅니다.
        /// </summary>
        [DefaultValue(null), Category("Hierarchy_Node"), Description("Collection of hierarchy nodes, for individual node access and customization. Methods are accessible in the code window only."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HierarchyNodes Nodes { get { return m_Nodes; } }

        /// <summary>
        /// 계층 구조 및 노드들을 제어할 수 있는 Hierarchy 테이블을 나타냅니다.
        /// </summary>
        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Hierarchy_Node"), Description("Collection of data tables. Methods are accessible in the code window only. See LoadFromTables() too.")]
        public HierarchyTable Table
        {
            // Created on first access so tables can be registered. The setter may still assign
            // null, which LoadFromTables checks.
            get { if (m_Tables == null) m_Tables = new HierarchyTable(); return m_Tables; }
            set { m_Tables = value; }
        }

        /// <summary>
        /// 지정된 태그 문자열로 그룹화된 Hierarchy 노드 컬렉션을 나타냅니다.
        /// </summary>
        [Category("Hierarchy_Node"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Description("Collection of hierarchy nodes grouped with specified tag string, for individual node access and customization. Methods are accessible in the code window only.")]
        public HierarchyTags Tags { get { return m_Tags; } }
    }
}
