using System.ComponentModel;
using System.Windows.Forms;

namespace ZenviZo.Hierarchy
{
    internal sealed partial class HierarchyWin
    {
        /// <summary>
        /// Creates and joins the parts. Without an engine the control makes its own and is a main
        /// chart; with one it is a second view of that engine, the preview.
        /// </summary>
        private void Initialize(ChartEngine engine, AppWindow window)
        {
            bool preview = engine != null;
            if (!preview)
            {
                // The WinForms node tooltip starts on, as its Show property's DefaultValue says.
                engine = new ChartEngine(ChartMode.Win);
                engine.ShowNodeToolTip = true;
            }
            App = engine;
            if (App.Settings == null)
                App.Settings = new HierarchySettings(ref App);
            AppWin = window ?? new AppWindow(ref App);
            m_Data = new HierarchyData(ref App);
            m_Tools = new HierarchyTools(ref App);

            InitializeComponent();

            LicenseManager.IsValid(typeof(HierarchyWin), this, out license);
            llblUni.Visible = license == null;

            hierarchy1 = new HierarchyChart(this, App, AppWin);
            hierarchy1.PreviewMode = preview ? 1 : 0;
            // Not docked: the strips' VisibleChanged handlers set its bounds to make room for them,
            // and the anchors keep those margins when the control is resized.
            hierarchy1.Bounds = this.ClientRectangle;
            hierarchy1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(hierarchy1);
            hierarchy1.SendToBack();

            hierarchy1.AddNodeClickHandler(new HierarchyEventHandler(OnNodeClick));
            hierarchy1.AddChartClickHandler(new HierarchyEventHandler(OnChartClick));
            hierarchy1.AddChartMouseDownHandler(new MouseEventHandler(OnChartMouseDown));
            hierarchy1.AddChartMouseUpHandler(new MouseEventHandler(OnChartMouseUp));
            hierarchy1.AddNodeEnterHandler(new HierarchyEventHandler(OnNodeMouseEnter));
            hierarchy1.AddNodeLeaveHandler(new HierarchyEventHandler(OnNodeMouseLeave));
            hierarchy1.AddNodeItemEnterHandler(new HierarchyEventHandler(OnNodeItemMouseEnter));
            hierarchy1.AddNodeItemLeaveHandler(new HierarchyEventHandler(OnNodeItemMouseLeave));
            hierarchy1.AddNodeExpandCollapseHandler(new HierarchyEventHandler(OnNodeExpandCollapse));
            hierarchy1.AddChartPaintHandler(new HierarchyPaintEventHandler(OnAfterRefresh));
            hierarchy1.AddNodeDragDropHandler(new HierarchyDragDropEventHandler(OnNodeDragDropStart));
            hierarchy1.AddNodeDragDropCompletedHandler(new HierarchyDragDropCompletedEventHandler(OnNodeDragDropCompleted));
        }
    }
}
