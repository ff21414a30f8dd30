namespace ZenviZo.Hierarchy
{
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        internal void SelectNode(HierarchyChart chart, ref HierarchyEventArgs args)
        {
        }

        internal void OnChartHover()
        {
        }

        internal void ExpandAll()
        {
        }

        internal void CollapseAll()
        {
        }

        internal void SetRestoreSelection()
        {
        }
    }
}
