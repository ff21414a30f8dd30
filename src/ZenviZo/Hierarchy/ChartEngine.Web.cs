/*
 * Declares the rectangle and offsets of the web chart's transparent area. It also adds the web
 * control's fields to the engine, with two methods: one swaps in a settings object, and the other
 * resets drill-down and then rebuilds the node table.
 */
namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The area of the web chart image that is drawn transparent.
    /// </summary>
    internal sealed class TransparencyArea
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int OffsetX;
        public int OffsetY;
    }

    internal sealed partial class ChartEngine
    {
        internal HierarchyBrush backBrush;
        internal HierarchyBrush nodeBrush;
        internal HierarchyBrush nodeBackBrush;
        internal object ownerControl;
        internal bool isTransparent;
        internal bool isTransparentSafe;
        internal bool showContextMenu;
        internal System.Web.UI.WebControls.TreeView treeView;
        internal int metaExpand;
        internal bool zoomByMouse = true;
        internal int zoomMaximum = 300;
        internal int zoomValue = 100;
        internal bool showNodeLinks;
        internal bool printChartPopup;
        internal bool useCssShapes;
        internal BalanceFactorType balanceFactor = BalanceFactorType.NoReflection;
        internal float balanceFactorTilt;
        internal float balanceFactorScale;
        internal bool trackBranchExpanding;
        internal TransparencyArea transparency;
        internal bool expandAll;

        internal void SetSettings(HierarchySettings settings)
        {
            // Only the reference is replaced; nothing is rebuilt or redrawn here.
            Settings = settings;
        }

        /// <summary>
        /// After the web tree gave new roots: drops the drill-down state and rebuilds the node table.
        /// </summary>
        internal void ClearHierarchies()
        {
            // Clearing the drill-down stack and key first means BuildNodeTable runs with no drill
            // root left over from the old roots.
            NavigationStack.Clear();
            NavigationKey = null;
            BuildNodeTable();
        }
    }
}
