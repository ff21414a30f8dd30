namespace ZenviZo.Hierarchy
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        /// <summary>
        /// After new data: shows the source tree's roots, resets the drill-down state and rebuilds
        /// the node table.
        /// </summary>
        internal void RefreshNodes()
        {
            CurrentNodes = SourceTree == null ? null : SourceTree.Nodes;
            NavigationStack.Clear();
            NavigationKey = null;
            BuildNodeTable();
        }

        internal void BuildNodeTable()
        {
        }

        /// <summary>
        /// Lays out again and repaints every chart of the engine.
        /// </summary>
        internal void RefreshChart()
        {
            foreach (HierarchyChart chart in HostedCharts)
                chart.Invalidate();
        }

        /// <summary>
        /// The design-time redraw.
        /// </summary>
        internal void jh()
        {
        }

        internal void PaintChart(ref Graphics g, ref Matrix matrix, int width, int height, int scale)
        {
        }

        internal void DrawNodeItem(ref Graphics g, ref TreeNode node, Rectangle rect, out string text, int itemIndex, bool isHyperlink, float scale, ref Font primary, ref Font secondary)
        {
            text = string.Empty;
        }

        internal void DrawHighlight(ref Graphics g, ref Rectangle rect, ref Pen pen, int level, float scale, bool isNew)
        {
        }

        internal Rectangle GetButtonArea(Rectangle nodeRect, int depth, out Rectangle pathRect, out Rectangle expandRect)
        {
            pathRect = Rectangle.Empty;
            expandRect = Rectangle.Empty;
            return Rectangle.Empty;
        }

        internal void SetPreviewScale(float scale)
        {
        }

        internal static Image ApplyTransparency(Bitmap bmp, int transparency)
        {
            return bmp;
        }

        internal string ExportImage(int width, int height, out Bitmap image)
        {
            image = null;
            return string.Empty;
        }

        internal string FlexiDraw(out Bitmap image, int width, int height, ref TreeNode node)
        {
            image = null;
            return string.Empty;
        }

        internal Rectangle GetNodeWithTitle(Rectangle rect, int spacing, out Rectangle titleRect, out Rectangle textRect)
        {
            titleRect = rect;
            textRect = rect;
            return rect;
        }
    }
}
