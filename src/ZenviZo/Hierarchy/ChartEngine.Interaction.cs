namespace ZenviZo.Hierarchy
{
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        /// <summary>
        /// Keeps the node as the selected one and, while AutoScrollToNode is on, scrolls the chart
        /// so the node is in view.
        /// </summary>
        internal void SelectNode(HierarchyChart chart, ref HierarchyEventArgs args)
        {
            if (m_TooltipState == null)
                CreateTooltipState();
            m_TooltipState.m_SelectedNode = args.Node;
            if (AutoScrollToNode && Scrollable)
                chart.ScrollNodeIntoView(ref chart, ref args);
        }

        /// <summary>
        /// The pointer rests on a chart: the chart under it shows the tooltips of its node again.
        /// </summary>
        internal void OnChartHover()
        {
            foreach (HierarchyChart chart in HostedCharts)
                if (chart.ClientRectangle.Contains(chart.PointToClient(Control.MousePosition)))
                    chart.ShowToolTips();
        }

        /// <summary>
        /// Expands every node of the source tree, and of the drill-down view when one is shown.
        /// </summary>
        internal void ExpandAll()
        {
            SourceTree.ExpandAll();
            if (CurrentNodes != null && CurrentNodes != SourceTree.Nodes)
                foreach (TreeNode node in CurrentNodes)
                    node.ExpandAll();
        }

        /// <summary>
        /// Collapses every node of the source tree, and of the drill-down view when one is shown.
        /// </summary>
        internal void CollapseAll()
        {
            SourceTree.CollapseAll();
            if (CurrentNodes != null && CurrentNodes != SourceTree.Nodes)
                foreach (TreeNode node in CurrentNodes)
                    node.Collapse(false);
        }

        /// <summary>
        /// Creates the selection state on the first load.
        /// </summary>
        internal void CreateTooltipState()
        {
            m_TooltipState = new TooltipState();
        }
    }
}
