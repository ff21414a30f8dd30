namespace ZenviZo.Hierarchy
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        /// <summary>
        /// One visible node while it is laid out: its slot across, its row down, how far it is
        /// indented in a stack, and its rectangle before the orientation turns it.
        /// </summary>
        private sealed class LayoutBox
        {
            public TreeNode Node;
            public LayoutBox Parent;
            public List<LayoutBox> Kids = new List<LayoutBox>();
            public float Slot;
            public int Row;
            public int Indent;
            public RectangleF Area;
        }

        /// <summary>
        /// The connector and root lines of the last layout, in chart coordinates.
        /// </summary>
        internal List<PointF[]> connectorLines = new List<PointF[]>();

        /// <summary>
        /// Title and text fonts of the last layout, keyed as HierarchyChart reads them: by the
        /// first sibling's handle, or by a root's own handle.
        /// </summary>
        internal SortedList<string, Font> titleFonts = new SortedList<string, Font>();
        internal SortedList<string, Font> textFonts = new SortedList<string, Font>();

        /// <summary>
        /// The size the main chart was last painted at, and the size the last layout turned in.
        /// </summary>
        private int layoutWidth;
        private int layoutHeight;
        private SizeF layoutTurn;
        private int buttonSize = 16;
        internal float previewScale = 1f;

        /// <summary>
        /// After new data: shows the source tree's roots, resets the drill-down state, rebuilds
        /// the node table and repaints the charts.
        /// </summary>
        internal void RefreshNodes()
        {
            CurrentNodes = SourceTree == null ? null : SourceTree.Nodes;
            NavigationStack.Clear();
            NavigationKey = null;
            RefreshChart();
        }

        /// <summary>
        /// Lays out the shown nodes again in the size the main chart was last painted at (its
        /// control size before the first paint).
        /// </summary>
        internal void BuildNodeTable()
        {
            int width = layoutWidth, height = layoutHeight;
            if (width <= 0 || height <= 0)
            {
                HierarchyChart main = HostedCharts.Find(c => c.PreviewMode == 0);
                width = main == null ? 0 : main.Width;
                height = main == null ? 0 : main.Height;
            }
            LayoutChart(Math.Max(width, 100), Math.Max(height, 100));
        }

        /// <summary>
        /// Lays out again and repaints every chart of the engine.
        /// </summary>
        internal void RefreshChart()
        {
            BuildNodeTable();
            foreach (HierarchyChart chart in HostedCharts)
                chart.Invalidate();
            // A rebuild asked for without auto-scrolling is a single one; later selections scroll again.
            AutoScrollToNode = true;
        }

        /// <summary>
        /// The design-time redraw: paints every chart at once.
        /// </summary>
        internal void RepaintCharts()
        {
            foreach (HierarchyChart chart in HostedCharts)
                chart.Refresh();
        }

        /// <summary>
        /// Fills the node table, the fonts and the connectors for a chart of the given size, and
        /// hands the table to every hosted chart.
        /// </summary>
        private void LayoutChart(int width, int height)
        {
            List<LayoutBox> roots = new List<LayoutBox>(), all = new List<LayoutBox>();
            if (CurrentNodes != null)
                Collect(CurrentNodes, null, 0, roots, all);

            int slots = 0, rows = 0;
            if (LayoutMode == ChartLayoutType.DirectDraw)
            {
                // DirectDraw: each level spread evenly across the whole breadth, in tree order.
                List<List<LayoutBox>> levels = new List<List<LayoutBox>>();
                foreach (LayoutBox b in all)
                {
                    while (levels.Count <= b.Row)
                        levels.Add(new List<LayoutBox>());
                    levels[b.Row].Add(b);
                }
                foreach (List<LayoutBox> level in levels)
                    slots = Math.Max(slots, level.Count);
                foreach (List<LayoutBox> level in levels)
                    for (int i = 0; i < level.Count; i++)
                        level[i].Slot = (i + 0.5f) * slots / level.Count - 0.5f;
            }
            else
            {
                // FlexiDraw: parents centred over their subtree; FlexiExtended: the same, but the
                // levels below Chart_FixedLevels are stacked one per row under their ancestor.
                float next = 0;
                int fixedRows = LayoutMode == ChartLayoutType.FlexiExtended ? fixedLevels : int.MaxValue;
                foreach (LayoutBox root in roots)
                    PlaceTidy(root, ref next, fixedRows);
                slots = (int)next;
            }
            foreach (LayoutBox b in all)
                rows = Math.Max(rows, b.Row + 1);
            slots = Math.Max(slots, 1);
            rows = Math.Max(rows, 1);

            bool across = Orientation == OrientationType.TopToBottom || Orientation == OrientationType.BottomToTop;
            float lenB = across ? width : height, lenD = across ? height : width;
            float marginB = lenB * chartPadding4Float, marginD = lenD * chartPadding4Float;
            float cell = (lenB - 2 * marginB) / slots, band = (lenD - 2 * marginD) / rows;
            // Node_Size sets the share of a cell left as gap; the wide view (CompactLayout) fills the cell across.
            float nodeB = CompactLayout ? cell - 2 : cell * (1 - nodeSizeFactor), nodeD = band * (1 - nodeSizeFactor);
            // Keeps nodes readable: never taller than 0.6 of their width, nor wider than 2.5 times their height.
            float w = across ? nodeB : nodeD, h = across ? nodeD : nodeB;
            h = Math.Min(h, 0.6f * w);
            w = Math.Min(w, 2.5f * h);
            nodeB = across ? w : h;
            nodeD = across ? h : w;
            float unit = nodeB * 0.1f;
            buttonSize = (int)Math.Max(6, Math.Min(16, band - nodeD - 2));

            layoutTurn = new SizeF(width, height);
            List<PointF[]> lines = new List<PointF[]>();
            foreach (LayoutBox b in all)
            {
                float indent = Math.Min(b.Indent * unit, nodeB / 2);
                b.Area = new RectangleF(marginB + (b.Slot + 0.5f) * cell - nodeB / 2 + indent, marginD + (b.Row + 0.5f) * band - nodeD / 2, nodeB - indent, nodeD);
            }
            foreach (LayoutBox b in all)
            {
                if (b.Parent == null)
                {
                    if (isShowRootLine)
                        lines.Add(Turn(new PointF[] { new PointF(b.Area.X + b.Area.Width / 2, 0), new PointF(b.Area.X + b.Area.Width / 2, b.Area.Y) }));
                }
                else if (ConnectorType != ConnectorLineType.None)
                    lines.Add(Turn(Connector(b.Parent.Area, b.Area, b.Indent > 0, unit)));
            }

            // Fonts fit the smallest node of each level, so a level reads alike.
            Dictionary<int, SizeF> sizes = new Dictionary<int, SizeF>();
            SizeF smallest = new SizeF(float.MaxValue, float.MaxValue);
            foreach (LayoutBox b in all)
            {
                SizeF fit = FitFontSizes(b.Node, Turn(b.Area)), old;
                if (sizes.TryGetValue(b.Node.Level, out old))
                    fit = new SizeF(Math.Min(old.Width, fit.Width), Math.Min(old.Height, fit.Height));
                sizes[b.Node.Level] = fit;
                smallest = new SizeF(Math.Min(smallest.Width, fit.Width), Math.Min(smallest.Height, fit.Height));
            }

            SortedList<string, DrawnNode> table = new SortedList<string, DrawnNode>();
            SortedList<string, Font> titles = new SortedList<string, Font>(), texts = new SortedList<string, Font>();
            foreach (LayoutBox b in all)
            {
                TreeNode node = b.Node;
                string key = FontKey(node);
                if (!titles.ContainsKey(key))
                {
                    // The wide view (CompactLayout) draws the whole chart with one font size.
                    SizeF fit = CompactLayout ? smallest : sizes[node.Level];
                    titles.Add(key, GetFont(nodeTitleFontList, node.Level, fit.Width, FontStyle.Bold));
                    texts.Add(key, GetFont(nodeTextFontList, node.Level, fit.Height, FontStyle.Regular));
                }
                Rectangle rect = Rectangle.Round(Turn(b.Area));
                table[node.Handle.ToString()] = new DrawnNode(rect, ref node, Positions(GetParts(node, rect, titles[key], texts[key]), rect));
            }

            connectorLines = lines;
            titleFonts = titles;
            textFonts = texts;
            NodeTable = table;
            ChartWidth = width;
            ChartHeight = height;
            TagAreaRatio = isTagVisible ? tagWidthFloat : 0f;
            foreach (HierarchyChart chart in HostedCharts)
            {
                chart.NodeDataByHandle = table;
                chart.PrimaryFonts = titles;
                chart.SecondaryFonts = texts;
            }
        }

        /// <summary>
        /// Adds a box for each node and, under an expanded node, for its children.
        /// </summary>
        private static void Collect(TreeNodeCollection nodes, LayoutBox parent, int row, List<LayoutBox> into, List<LayoutBox> all)
        {
            foreach (TreeNode node in nodes)
            {
                LayoutBox b = new LayoutBox() { Node = node, Parent = parent, Row = row };
                into.Add(b);
                all.Add(b);
                if (node.IsExpanded)
                    Collect(node.Nodes, b, row + 1, b.Kids, all);
            }
        }

        private static void PlaceTidy(LayoutBox b, ref float next, int fixedRows)
        {
            if (b.Kids.Count == 0 || b.Row >= fixedRows - 1)
            {
                b.Slot = next++;
                int row = b.Row;
                Stack(b, b, ref row);
                return;
            }
            foreach (LayoutBox kid in b.Kids)
                PlaceTidy(kid, ref next, fixedRows);
            b.Slot = (b.Kids[0].Slot + b.Kids[b.Kids.Count - 1].Slot) / 2;
        }

        private static void Stack(LayoutBox top, LayoutBox b, ref int row)
        {
            foreach (LayoutBox kid in b.Kids)
            {
                kid.Slot = top.Slot;
                kid.Row = ++row;
                kid.Indent = b.Indent + 1;
                Stack(top, kid, ref row);
            }
        }

        /// <summary>
        /// The line from a parent to a child before turning: Direct is straight, Branch bends at
        /// half the gap, Hook leaves the parent's side; a stacked child hangs from a rail.
        /// </summary>
        private PointF[] Connector(RectangleF p, RectangleF c, bool stacked, float unit)
        {
            float parentMidX = p.X + p.Width / 2, childMidX = c.X + c.Width / 2, childMidY = c.Y + c.Height / 2;
            if (stacked)
                return new PointF[] { new PointF(p.X + unit / 2, p.Bottom), new PointF(p.X + unit / 2, childMidY), new PointF(c.X, childMidY) };
            if (ConnectorType == ConnectorLineType.Direct)
                return new PointF[] { new PointF(parentMidX, p.Bottom), new PointF(childMidX, c.Y) };
            if (ConnectorType == ConnectorLineType.Hook)
            {
                if (Math.Abs(childMidX - parentMidX) < p.Width / 2)
                    return new PointF[] { new PointF(childMidX, p.Bottom), new PointF(childMidX, c.Y) };
                float side = childMidX < parentMidX ? p.X : p.Right, parentMidY = p.Y + p.Height / 2;
                return new PointF[] { new PointF(side, parentMidY), new PointF(childMidX, parentMidY), new PointF(childMidX, c.Y) };
            }
            float mid = (p.Bottom + c.Y) / 2;
            return new PointF[] { new PointF(parentMidX, p.Bottom), new PointF(parentMidX, mid), new PointF(childMidX, mid), new PointF(childMidX, c.Y) };
        }

        /// <summary>
        /// Turns a rectangle laid out top to bottom into the chart's orientation.
        /// </summary>
        private RectangleF Turn(RectangleF a)
        {
            switch (Orientation)
            {
                case OrientationType.BottomToTop:
                    return new RectangleF(a.X, layoutTurn.Height - a.Bottom, a.Width, a.Height);
                case OrientationType.LeftToRight:
                    return new RectangleF(a.Y, a.X, a.Height, a.Width);
                case OrientationType.RightToLeft:
                    return new RectangleF(layoutTurn.Width - a.Bottom, a.X, a.Height, a.Width);
                default:
                    return a;
            }
        }

        private PointF[] Turn(PointF[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                RectangleF r = Turn(new RectangleF(points[i], SizeF.Empty));
                points[i] = r.Location;
            }
            return points;
        }

        private static string FontKey(TreeNode node)
        {
            return (node.Parent != null ? node.Parent.Nodes[0] : node).Handle.ToString();
        }

        /// <summary>
        /// The expand/collapse button just past the node in the chart's direction, centred on it;
        /// with ShowExpandRightCollapseLeft the path (&lt;&lt;) and expand-all (&gt;&gt;) buttons sit
        /// on either side of it. Rectangles of hidden buttons are empty.
        /// </summary>
        internal Rectangle GetButtonArea(Rectangle nodeRect, int depth, out Rectangle pathRect, out Rectangle expandRect)
        {
            int s = buttonSize, cx = nodeRect.X + (nodeRect.Width - s) / 2, cy = nodeRect.Y + (nodeRect.Height - s) / 2;
            Rectangle button;
            Size step;
            switch (Orientation)
            {
                case OrientationType.BottomToTop:
                    button = new Rectangle(cx, nodeRect.Top - 1 - s, s, s);
                    step = new Size(s + 2, 0);
                    break;
                case OrientationType.LeftToRight:
                    button = new Rectangle(nodeRect.Right + 1, cy, s, s);
                    step = new Size(0, s + 2);
                    break;
                case OrientationType.RightToLeft:
                    button = new Rectangle(nodeRect.Left - 1 - s, cy, s, s);
                    step = new Size(0, s + 2);
                    break;
                default:
                    button = new Rectangle(cx, nodeRect.Bottom + 1, s, s);
                    step = new Size(s + 2, 0);
                    break;
            }
            pathRect = ShowNavigationButtons ? new Rectangle(button.Location - step, button.Size) : Rectangle.Empty;
            expandRect = ShowNavigationButtons ? new Rectangle(button.Location + step, button.Size) : Rectangle.Empty;
            return ShowExpandButtons ? button : Rectangle.Empty;
        }

        /// <summary>
        /// The scale the preview chart is drawn at.
        /// </summary>
        internal void SetPreviewScale(float scale)
        {
            previewScale = scale;
        }

        /// <summary>
        /// Lays out and draws the whole chart into a new image of the given size, leaving the node
        /// table in the image's coordinates unless a screen chart was laid out before.
        /// </summary>
        internal string ExportImage(int width, int height, out Bitmap image)
        {
            image = null;
            try
            {
                image = new Bitmap(width, height);
                LayoutChart(width, height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    DrawChart(g, width, height);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (layoutWidth > 0)
                    LayoutChart(layoutWidth, layoutHeight);
            }
        }

        /// <summary>
        /// A picture of one node filling most of an image of the given size.
        /// </summary>
        internal string DrawNodePicture(out Bitmap image, int width, int height, ref TreeNode node)
        {
            image = null;
            try
            {
                image = new Bitmap(width, height);
                Rectangle rect = Rectangle.Inflate(new Rectangle(0, 0, width, height), -width / 10, -height / 10);
                SizeF fit = FitFontSizes(node, rect);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    PaintBackground(g, new Rectangle(0, 0, width, height));
                    PaintNode(g, node, rect, GetFont(nodeTitleFontList, node.Level, fit.Width, FontStyle.Bold), GetFont(nodeTextFontList, node.Level, fit.Height, FontStyle.Regular));
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The node area grown by the spacing, with the title and text bands of a node drawn in
        /// that rectangle.
        /// </summary>
        internal Rectangle GetNodeWithTitle(Rectangle rect, int spacing, out Rectangle titleRect, out Rectangle textRect)
        {
            int margin = (int)(nodeMargin4Float * Math.Min(rect.Width, rect.Height)) + 2;
            SplitBands(Rectangle.Inflate(rect, -margin, -margin), true, true, out titleRect, out textRect);
            return Rectangle.Inflate(rect, spacing, spacing);
        }
    }
}
