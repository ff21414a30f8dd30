namespace ZenviZo.Hierarchy
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Whether an engine serves the WinForms control or the ASP.NET control.
    /// </summary>
    internal enum ChartMode
    {
        Win = 0,
        Web = 1,
    }

    /// <summary>
    /// How far nodes are drawn slanted; None draws them upright.
    /// </summary>
    internal enum NodeSlantType
    {
        None = 0,
        Slanted = 1,
    }

    /// <summary>
    /// Whether the web node shapes are drawn with a reflection below them.
    /// </summary>
    internal enum BalanceFactorType
    {
        NoReflection = 0,
        Reflection = 1,
    }

    /// <summary>
    /// The two brushes that HierarchyWin creates on first use.
    /// </summary>
    internal sealed class NodeBrushes
    {
        public HierarchyBrush NodeBrush;
        public HierarchyBrush HighlightBrush;
    }

    /// <summary>
    /// The selection and change flags kept for the tooltips after the data changes.
    /// </summary>
    internal sealed class TooltipState
    {
        public TreeNode m_SelectedNode;
        public bool ChartChanged;
        public bool ChartCollapsed;
    }

    /// <summary>
    /// Set while the chart is drawn into an image rather than on the screen.
    /// </summary>
    internal sealed class DrawOptions
    {
        public bool IsExporting;
    }

    /// <summary>
    /// The engine that every part of the chart talks to: the data, the settings, the laid-out
    /// node table and the charts that show it.
    /// </summary>
    internal sealed partial class ChartEngine
    {
        /// <summary>
        /// True while the control runs in a designer.
        /// </summary>
        internal static bool IsDesignMode;

        /// <summary>
        /// Whether messages are shown on the chart.
        /// </summary>
        internal static bool showMessages = true;

        /// <summary>
        /// Whether a drawing error is written into the web page.
        /// </summary>
        internal static bool ShowErrorsInPage;

        /// <summary>
        /// The last message that ShowMessage was given.
        /// </summary>
        internal static string lastMessage = string.Empty;

        internal static Image smallLogo;
        internal static Image currentLogo;

        internal readonly ChartMode Mode;

        /// <summary>
        /// The full source tree and the root collection that is shown now.
        /// </summary>
        internal TreeView SourceTree;
        internal TreeNodeCollection CurrentNodes;

        /// <summary>
        /// The XML text of the loaded data.
        /// </summary>
        internal string DataXmlContent = string.Empty;

        internal HierarchySettings Settings;

        /// <summary>
        /// The charts that show this engine: index 0 is the main chart, 1 the preview.
        /// </summary>
        internal List<HierarchyChart> HostedCharts = new List<HierarchyChart>();

        /// <summary>
        /// The laid-out node table, keyed by TreeNode.Handle.ToString().
        /// </summary>
        internal SortedList<string, DrawnNode> NodeTable = new SortedList<string, DrawnNode>();

        /// <summary>
        /// Per-node settings keyed by TreeNode.Handle.ToString(), and by the user's tag.
        /// </summary>
        internal Dictionary<string, HierarchyNode> NodeControls = new Dictionary<string, HierarchyNode>();
        internal Dictionary<string, HierarchyNode> NodeTags = new Dictionary<string, HierarchyNode>();

        /// <summary>
        /// The drill-down views, the key of the current drill root, and the search state.
        /// </summary>
        internal List<TreeView> NavigationStack = new List<TreeView>();
        internal string NavigationKey;
        internal List<TreeNode> SearchResults;
        internal int SearchIndex = -1;

        internal ImageList m_NodeImages;
        internal TooltipState m_TooltipState;
        internal bool m_Initialized;
        internal NodeBrushes NodeBrushes = new NodeBrushes();
        internal DrawOptions Options = new DrawOptions();
        internal Cursor ChartCursor;

        /// <summary>
        /// Preview pane shown, zoom bar shown, fit to width, animated, expandable, and the zoom
        /// percent that bounds the zoom bar.
        /// </summary>
        internal bool PreviewShown;
        internal bool zoomVisible = true;
        internal bool FitToWidth;
        internal bool Animated;
        internal bool Expandable;
        internal int ZoomPercent = ChartDefaults.MaximumZoom;

        internal int ChartWidth;
        internal int ChartHeight;
        internal int PreviewMode;
        internal bool Scrollable = true;
        internal float ZoomScale = 1f;
        internal bool UseItemHitTest = true;
        internal int HoverTransparency;
        internal bool AllowDragDrop = true;
        internal bool AllowMoveToDescendant;
        internal bool AutoScrollToNode = true;
        internal NodeSlantType SlantMode = NodeSlantType.None;
        internal float SlantFactor;
        internal float TagAreaRatio;
        internal bool ControlsDisabled;
        internal bool ShowNodeToolTip;
        internal bool ShowNormalToolTip;

        /// <summary>
        /// Only a web engine acts on its tree by itself; a WinForms engine stays uninitialized so
        /// HierarchyData goes through the main window, which also redraws and keeps the buttons in
        /// step.
        /// </summary>
        internal ChartEngine(ChartMode mode)
        {
            this.Mode = mode;
            m_Initialized = mode == ChartMode.Web;
        }

        /// <summary>
        /// False with the reason when the licence is not valid at design time.
        /// </summary>
        internal static bool ValidateLicense(out string message)
        {
            License license;
            if (LicenseManager.IsValid(typeof(HierarchyWin), null, out license))
            {
                license.Dispose();
                message = string.Empty;
                return true;
            }
            message = "License not found or invalid!";
            return false;
        }

        /// <summary>
        /// True when the value lies within min and max; otherwise the refusal is shown and the
        /// caller keeps its old value.
        /// </summary>
        internal static bool EnsureRange(string caption, int value, int min, int max)
        {
            if (value >= min && value <= max)
                return true;
            ShowMessage(string.Format("{0}: {1} is outside {2}-{3}", caption, value, min, max));
            return false;
        }

        /// <summary>
        /// Keeps the text for the charts to show while ShowMessages is on; never a modal box.
        /// </summary>
        internal static void ShowMessage(string message)
        {
            if (!showMessages)
                return;
            lastMessage = message;
            System.Diagnostics.Trace.WriteLine(message);
        }

        internal static string CopyrightYear()
        {
            return DateTime.Now.Year.ToString();
        }
    }
}
