/*
 * Hosts a HierarchyChart in a user control and wraps the shared ChartEngine held in App behind
 * getters, setters and forwarding events. Chart events reach the private On handlers, which pass
 * them to the delegate fields that callers fill through the synchronized Add and Remove methods.
 * Data enters as a tree view, a node collection (deep-copied) or XML, and each path ends in
 * App.RefreshNodes. A preview pane is built on first use around a second HierarchyWin sharing the
 * same App, and is laid out from m_fPreviewPercent and the status strip. Chained VisibleChanged
 * handlers fit the chart between the visible strips, and the search strip drives
 * App.SearchAndShow, App.SearchIndex and App.SearchResults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// This windows control implements an ZenviZo Hierarchy Chart Diagram
    /// </summary>
    [ToolboxBitmap(typeof(HierarchyWin), "pic.hchart.bmp")]
    [Guid("096EEF81-24B1-4664-A864-4D0CD9BDE4ED")]
    [DefaultProperty("Image")]
    [Designer(typeof(SmartTagControlDesigner<HierarchyWinActionList>))]
    [LicenseProvider(typeof(ChartLicenseProvider))]
    [DefaultEvent("heNodeClick")]
    [Serializable]
    internal sealed partial class HierarchyWin : UserControl
    {
        /// <summary>
        /// Root application! also an access to all properties/method of Hierarchy
        /// Main Engine of Software
        /// </summary>
        internal ChartEngine App;
        /// <summary>
        /// Main root! will receive events and work differently in Embedded or UC mode
        /// </summary>
        private AppWindow AppWin;
        /// <summary>
        /// @internal use only, data manager of the chart
        /// </summary>
        HierarchyData m_Data = null;
        /// <summary>
        /// @internal use only, tools manager of the chart
        /// </summary>
        HierarchyTools m_Tools = null;

        /// <summary>
        /// @internal use only, the preview panel created at runtime
        /// </summary>
        Panel m_pnlPreview;

        /// <summary>
        /// @internal use only, true while the preview panel is being resized
        /// </summary>
        bool allowResize = false;

        /// <summary>
        /// The main chart control for visual in hierachy format
        /// </summary>
        internal HierarchyChart hierarchy1;

        #region 注册

        /// <summary>
        /// Disposed and set to null in Dispose when disposing is true.
        /// </summary>
        System.ComponentModel.License license;

        /// <summary>
        /// Last status strip visibility seen by ctlStatusStrip_VisibleChanged, so the zoom slider
        /// and preview button shift only on a real change; it starts false, matching the strip
        /// being hidden at design.
        /// </summary>
        bool m_LastStatusStripVisibility;

        /// <summary>
        /// Created once by ApplyDockingMode when the chart first becomes movable or resizable; its
        /// being non-null also means the original dock style has been saved.
        /// </summary>
        internal MessageWatcher messageWatcher;

        /// <summary>
        /// Four providers attached together with messageWatcher, one for each StringTable entry
        /// passed in ApplyDockingMode.
        /// </summary>
        EventBroadcastProvider[] m_broadcastProviders;

        #endregion

        #region 导出事件

        /// <summary>
        /// Targets of the public events; each is filled by its Add method and called by the
        /// matching On handler when hierarchy1 raises the event.
        /// </summary>
        HierarchyEventHandler heNodeClick;
        HierarchyEventHandler heChartClick;
        MouseEventHandler heChartMouseDown;
        MouseEventHandler heChartMouseUp;
        HierarchyEventHandler heNodeMouseEnter;
        HierarchyEventHandler heNodeMouseLeave;
        HierarchyEventHandler heNodeItemMouseEnter;
        HierarchyEventHandler heNodeItemMouseLeave;
        HierarchyDragDropEventHandler heNodeDragDropStart;
        HierarchyDragDropCompletedEventHandler heNodeDragDropCompleted;
        HierarchyEventHandler heNodeExpandCollapse;
        /// <summary>
        /// Besides local subscribers, it is read by OnPreviewAfterRefresh through the first hosted
        /// chart, so the preview's painting reaches the host's subscribers.
        /// </summary>
        HierarchyPaintEventHandler heAfterRefresh;

        /// <summary>
        /// Dock value kept from before ApplyDockingMode set DockStyle.None; null until that first
        /// happens.
        /// </summary>
        DockStyle? m_DockStyle = null;// 保存原始的停靠属性

        #endregion

        /// <summary>
        /// The chart inside the preview pane, created by btnPreview_Click and disposed with the
        /// pane.
        /// </summary>
        HierarchyWin previewWin;

        /// <summary>
        /// True between a press and a release or leave on btnResize; btnResize_MouseMove only
        /// resizes while it is set.
        /// </summary>
        private bool m_resizeMouseDown;

        #region 内置事件处理部分
        /// <summary>
        /// Passes null for both engine and window to the same Initialize call the internal
        /// constructor uses.
        /// </summary>
        public HierarchyWin() { this.Initialize(null, null); }

        /// <summary>
        /// HierarchyWin Construct
        /// </summary>
        /// <param name="engine">主程序实例</param>
        /// <param name="window">父Winform</param>
        internal HierarchyWin(ChartEngine engine, AppWindow window)
        {
            // btnPreview_Click uses this overload to build the preview chart on the host's engine
            // and window.
            this.Initialize(engine, window);
        }

        private void HierarchyWin_Load(object sender, EventArgs e)
        {
            string errStr;
            // At run time the license check is skipped; only at design time does
            // ChartEngine.ValidateLicense decide, and a failure leaves the control with no child
            // controls.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime || ChartEngine.ValidateLicense(out errStr))
            {
                ChartEngine.IsDesignMode = this.DesignMode;
                // Moving from no selection to index 0 raises SelectedIndexChanged, which runs
                // tstxtSearch_TextChanged once with the current search text.
                this.tscmbSearchType.SelectedIndex = 0;

                // Only a chart with PreviewMode 0 rebuilds the nodes on load; the preview shares
                // App with its host.
                if (hierarchy1.PreviewMode == 0)
                    App.RefreshNodes();
                return;
            }

            this.Controls.Clear();
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent Add and Remove calls on the same
        /// field cannot lose a handler to an interleaved delegate combine.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeClick(HierarchyEventHandler value)
        {
            this.heNodeClick += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeClick(HierarchyEventHandler value)
        {
            this.heNodeClick -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddChartClick(HierarchyEventHandler value)
        {
            this.heChartClick += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveChartClick(HierarchyEventHandler value)
        {
            this.heChartClick -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddChartMouseDown(MouseEventHandler value)
        {
            this.heChartMouseDown += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveChartMouseDown(MouseEventHandler value)
        {
            this.heChartMouseDown -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddChartMouseUp(MouseEventHandler value)
        {
            this.heChartMouseUp += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveChartMouseUp(MouseEventHandler value)
        {
            this.heChartMouseUp -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeMouseEnter(HierarchyEventHandler value)
        {
            this.heNodeMouseEnter += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeMouseEnter(HierarchyEventHandler value)
        {
            this.heNodeMouseEnter -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeMouseLeave(HierarchyEventHandler value)
        {
            this.heNodeMouseLeave += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeMouseLeave(HierarchyEventHandler value)
        {
            this.heNodeMouseLeave -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeItemMouseEnter(HierarchyEventHandler value)
        {
            this.heNodeItemMouseEnter += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeItemMouseEnter(HierarchyEventHandler value)
        {
            this.heNodeItemMouseEnter -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeItemMouseLeave(HierarchyEventHandler value)
        {
            this.heNodeItemMouseLeave += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeItemMouseLeave(HierarchyEventHandler value)
        {
            this.heNodeItemMouseLeave -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeDragDropStart(HierarchyDragDropEventHandler value)
        {
            this.heNodeDragDropStart += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeDragDropStart(HierarchyDragDropEventHandler value)
        {
            this.heNodeDragDropStart -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeDragDropCompleted(HierarchyDragDropCompletedEventHandler value)
        {
            this.heNodeDragDropCompleted += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeDragDropCompleted(HierarchyDragDropCompletedEventHandler value)
        {
            this.heNodeDragDropCompleted -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddNodeExpandCollapse(HierarchyEventHandler value)
        {
            this.heNodeExpandCollapse += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveNodeExpandCollapse(HierarchyEventHandler value)
        {
            this.heNodeExpandCollapse -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddAfterRefresh(HierarchyPaintEventHandler value)
        {
            this.heAfterRefresh += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveAfterRefresh(HierarchyPaintEventHandler value)
        {
            this.heAfterRefresh -= value;
        }

        /// <summary>
        /// Handlers like this one are what Dispose unhooks from hierarchy1; with no subscriber the
        /// event is dropped.
        /// </summary>
        private void OnNodeClick(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeClick != null)
                this.heNodeClick(sender, e);
        }

        private void OnChartClick(object sender, HierarchyEventArgs e)
        {
            if (this.heChartClick != null)
                this.heChartClick(sender, e);
        }

        private void OnChartMouseDown(object sender, MouseEventArgs e)
        {
            if (this.heChartMouseDown != null)
                this.heChartMouseDown(sender, e);
        }

        private void OnChartMouseUp(object sender, MouseEventArgs e)
        {
            if (this.heChartMouseUp != null)
                this.heChartMouseUp(sender, e);
        }

        private void OnNodeMouseEnter(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeMouseEnter != null)
                this.heNodeMouseEnter(sender, e);
        }

        private void OnNodeMouseLeave(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeMouseLeave != null)
                this.heNodeMouseLeave(sender, e);
        }

        private void OnNodeItemMouseEnter(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeItemMouseEnter != null)
                this.heNodeItemMouseEnter(sender, e);
        }

        private void OnNodeItemMouseLeave(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeItemMouseLeave != null)
                this.heNodeItemMouseLeave(sender, e);
        }

        private void OnNodeExpandCollapse(object sender, HierarchyEventArgs e)
        {
            if (this.heNodeExpandCollapse != null)
                this.heNodeExpandCollapse(sender, e);
        }

        private void OnAfterRefresh(object sender, Rectangle rectangle, Graphics graphics)
        {
            if (this.heAfterRefresh != null)
                this.heAfterRefresh(sender, rectangle, graphics);
        }

        /// <summary>
        /// cancel is passed by reference, so any subscriber setting it to true sends that value
        /// back to the chart that started the drag.
        /// </summary>
        private void OnNodeDragDropStart(object sender, HierarchyEventArgs source, HierarchyEventArgs target, ref bool cancel)
        {
            if (this.heNodeDragDropStart != null)
                this.heNodeDragDropStart(sender, source, target, ref cancel);
        }

        private void OnNodeDragDropCompleted(object sender, string source, string target)
        {
            if (this.heNodeDragDropCompleted != null)
                this.heNodeDragDropCompleted(sender, source, target);
        }

        /// <summary>
        /// A new Graphics is made on each call from hierarchy1, and the caller must dispose it.
        /// </summary>
        public Graphics GetChartGraphics()
        {
            return this.hierarchy1.CreateGraphics();
        }
        /// <summary>
        /// The flag lives in the shared engine, so the host and its preview chart report the same
        /// value.
        /// </summary>
        public bool IsPreviewActive()
        {
            return App.PreviewShown;
        }
        public HierarchyWin GetPreviewWindow()
        {
            // This throws if the preview pane has not been created yet, because m_pnlPreview
            // stays null until the preview button is first used.
            return m_pnlPreview.Controls[StringTable.GetString(1336514904)] as HierarchyWin;
        }

        /// <summary>
        /// Null-returning form of GetPreviewWindow: gives null when the pane was never built or
        /// holds no chart under that name.
        /// </summary>
        public Graphics GetPreviewGraphics()
        {
            Graphics g = null;

            if (this.m_pnlPreview != null)
            {
                // The key is the same StringTable entry btnPreview_Click gives previewWin as its
                // Name.
                HierarchyWin win = this.m_pnlPreview.Controls[StringTable.GetString(1336514904)] as HierarchyWin;

                if (win != null)
                {
                    g = win.GetChartGraphics();
                }
            }
            return g;
        }
        public TreeNode FindNode(string strName)
        {
            // Searches the current node collection and all descendants by node Name key; the first
            // match wins and null means none.
            TreeNode[] results = App.CurrentNodes.Find(strName, true);

            if (results.Length != 0)
            {
                return results[0];
            }
            else
            {
                return null;
            }
        }
        public Rectangle GetNodeBounds(string strName)
        {
            return this.hierarchy1.GetNodeBounds(strName);
        }

        /// <summary>
        /// Get the HierarchyEventArgs of current chart instance 
        /// </summary>
        public HierarchyEventArgs GetLastEventArgs()
        {
            if (this.hierarchy1 != null)
            {
                return this.hierarchy1.CurrentArgs;
            }
            return null;
        }

        /// <summary>
        /// Frome the MouseEventArgs to get the HierarchyEventArgs
        /// </summary>
        /// <param name="e">the event arguments from Mouse event</param>
        /// <returns>HierarchyEventArgs object</returns>
        public HierarchyEventArgs GetEventArgsAt(MouseEventArgs e)
        {
            // HitTestNode takes the mouse arguments by reference and returns the node arguments
            // under that point.
            if (this.hierarchy1 != null)
            {
                return this.hierarchy1.HitTestNode(ref e);
            }
            return null;
        }
        /// <summary>
        /// Switches the full screen state when it differs from the given one.
        /// </summary>
        /// <param name="value">State</param>
        public void SetFullScreenState(bool value)
        {
            // Toggles only when the panel's Embedded flag differs from value, so calling twice
            // with the same value acts once.
            if (this.tbtnFullScreen.Embedded != value)
                this.tbtnFullScreen_Click(null, null);
        }
        /// <summary>
        /// Get the default HierarchyEventArgs of current chart instance 
        /// </summary>
        public HierarchyEventArgs GetEventArgsOrEmpty()
        {
            // Unlike GetLastEventArgs, a missing chart gives arguments for a null node instead of
            // null.
            if (this.hierarchy1 != null)
            {
                return this.hierarchy1.CurrentArgs;
            }
            return new HierarchyEventArgs((TreeNode)null);
        }

        /// <summary>
        /// Get the HierarchySettings of current Hierarchy instance
        /// </summary>
        public HierarchySettings GetSettings()
        {
            return App.Settings;
        }

        /// <summary>
        /// Get the HierarchyData of current Hierarchy instance
        /// </summary>
        public HierarchyData GetData()
        {
            return m_Data;
        }
        /// <summary>
        /// Get the HierarchyTools of current Hierarchy instance
        /// </summary>
        public HierarchyTools GetTools()
        {
            return m_Tools;
        }

        public Cursor GetCursor()
        {
            return App.ChartCursor;
        }
        public void SetChartCursor(Cursor value)
        {
            App.ChartCursor = value;
        }

        /// <summary>
        /// The brush is created on first request with ChartDefaults.ErrorColor and stored in
        /// App.NodeBrushes, so later calls and the preview get the same instance.
        /// </summary>
        public HierarchyBrush GetNodeBrush()
        {
            if (App.NodeBrushes.NodeBrush == null)
                App.NodeBrushes.NodeBrush = new HierarchyBrush(ChartDefaults.ErrorColor);
            return App.NodeBrushes.NodeBrush;
        }

        /// <summary>
        /// Same lazy pattern as GetNodeBrush, seeded with ChartDefaults.HighlightColor.
        /// </summary>
        public HierarchyBrush GetHighlightBrush()
        {
            if (App.NodeBrushes.HighlightBrush == null)
                App.NodeBrushes.HighlightBrush = new HierarchyBrush(ChartDefaults.HighlightColor);
            return App.NodeBrushes.HighlightBrush;
        }

        /// <summary>
        /// Never returns null: a missing tree view is replaced by an empty one first.
        /// </summary>
        public TreeView GetTreeView()
        {
            if (App.SourceTree == null)
            {
                // Replacing the tree view clears App.CurrentNodes, so any node collection kept from the old
                // view is not used against the new one.
                App.SourceTree = new System.Windows.Forms.TreeView();
                App.CurrentNodes = null;
            }
            return App.SourceTree;
        }

        public void SetTreeView(TreeView value)
        {
            // A null value is swapped for an empty tree view, so App.SourceTree is never left null after
            // this call.
            if (value == null)
                App.SourceTree = new System.Windows.Forms.TreeView();
            else
                App.SourceTree = value;
            // New data is shown whole; later refreshes keep what the user collapsed.
            App.SourceTree.ExpandAll();
            // Rebuilds the chart's node data from the new source tree.
            App.RefreshNodes();

            // In the designer the charts are also repainted and redrawn here, as the designer
            // surface is not otherwise refreshed by this call.
            if (this.DesignMode)
            {
                App.RepaintCharts();
                App.RefreshChart();
            }
        }

        /// <summary>
        /// Exports the live tree to XML and caches it in App.DataXmlContent; with no tree the last
        /// cached text is returned as is.
        /// </summary>
        public string GetLoadedXml()
        {
            if (App.SourceTree != null)
                App.DataXmlContent = m_Data.ExportXml(App.SourceTree);

            return App.DataXmlContent;
        }

        public void LoadXmlContent(string xmlContent)
        {
            // An empty returned string means success; any other text is treated as a load error.
            string errStr = m_Data.LoadFromXmlContent(xmlContent);

            // Only a successful load is stored in App.DataXmlContent and shown; on failure a
            // message is shown and the stored XML stays as it was.
            if (errStr.Length == 0)
            {
                App.DataXmlContent = xmlContent;
                App.RefreshNodes();

                if (this.DesignMode)
                {
                    App.RepaintCharts();
                    App.RefreshChart();
                }
            }
            else
            {
                ChartEngine.ShowMessage(StringTable.GetString(1336514858));
            }
        }

        /// <summary>
        /// Returns the live collection, so edits to it change App.SourceTree directly but are not
        /// drawn until a refresh.
        /// </summary>
        public TreeNodeCollection GetTreeNodes()
        {
            if (App.SourceTree == null)
                App.SourceTree = new System.Windows.Forms.TreeView();
            return App.SourceTree.Nodes;
        }

        /// <summary>
        /// Null gives an empty tree and clears CurrentNodes; otherwise the nodes are copied and
        /// SetTreeView runs through CopyToTreeNodeCollection.
        /// </summary>
        public void SetTreeNodes(TreeNodeCollection value)
        {
            if (value == null)
            {
                App.SourceTree = new System.Windows.Forms.TreeView();
                App.CurrentNodes = null;
            }
            else
                CopyToTreeNodeCollection(ref value);

            // For a non-null value SetTreeView has already refreshed, so these steps run a second
            // time.
            App.RefreshNodes();

            if (this.DesignMode)
            {
                App.RepaintCharts();
                App.RefreshChart();
            }
        }

        /// <summary>
        /// Copies every top-level node and its subtree into a new TreeView, so the chart owns nodes
        /// separate from the caller's tree, since a TreeNode can belong to only one tree.
        /// </summary>
        private void CopyToTreeNodeCollection(ref TreeNodeCollection nodes)
        {
            #region 克隆以便开启字段记录
            TreeView tv = new TreeView();

            foreach (TreeNode tn in nodes)
            {
                tv.Nodes.Add(CopyToNode(tn));
            }

            SetTreeView(tv);
            #endregion
        }
        /// <summary>
        /// Recursive copy of Text, Name, Tag and ToolTipText only; Tag is the same object
        /// reference, and other node properties keep their defaults. A node with two children
        /// yields three new nodes.
        /// </summary>
        private TreeNode CopyToNode(TreeNode source)
        {
            #region 克隆以便开启字段记录
            TreeNode tn = new TreeNode(source.Text);
            tn.Name = source.Name;
            tn.Tag = source.Tag;
            tn.ToolTipText = source.ToolTipText;

            foreach (TreeNode t in source.Nodes)
            {
                tn.Nodes.Add(CopyToNode(t));
            }
            #endregion

            return tn;
        }

        public ToolTipSettings GetToolTipSettings()
        {
            // Tool tip settings come from AppWin, not from the chart engine.
            return AppWin.ToolTipSettings;
        }

        public HierarchyToolStrip GetTopToolStrip()
        {
            return ctlToolStripTop;
        }
        /// <summary>
        /// The top and menu strips are swapped with ctlStatusStrip_VisibleChanged, the handler the
        /// designer gave them, so any change relays out the whole vertical chain.
        /// </summary>
        public void SetTopToolStrip(HierarchyToolStrip value) { ReplaceStrip(ref ctlToolStripTop, value, ctlStatusStrip_VisibleChanged); }

        public HierarchyToolStrip GetLeftToolStrip()
        {
            return ctlToolStripLeft;
        }
        /// <summary>
        /// The left strip keeps its own handler, which only adjusts hierarchy1's horizontal bounds.
        /// </summary>
        public void SetLeftToolStrip(HierarchyToolStrip value) { ReplaceStrip(ref ctlToolStripLeft, value, ctlToolStripLeft_VisibleChanged); }

        public HierarchyToolStrip GetMenuToolStrip()
        {
            return ctlToolStripMenu;
        }
        public void SetMenuToolStrip(HierarchyToolStrip value) { ReplaceStrip(ref ctlToolStripMenu, value, ctlStatusStrip_VisibleChanged); }

        public HierarchyStatusStrip GetStatusStrip()
        {
            return ctlStatusStrip;
        }
        public void SetStatusStrip(HierarchyStatusStrip value) { ReplaceStrip(ref ctlStatusStrip, value, ctlStatusStrip_VisibleChanged); }

        /// <summary>
        /// Puts the strip in the place of the one in field, moves the VisibleChanged handler over to
        /// it and lets the handler make room for it.
        /// </summary>
        private void ReplaceStrip<T>(ref T field, T strip, EventHandler handler) where T : Control
        {
            // The index is read before removal so the new strip takes the old one's z-order, which
            // decides docking order among the strips.
            int index = this.Controls.GetChildIndex(field);
            field.VisibleChanged -= handler;
            this.Controls.Remove(field);
            field = strip;
            // strip must not be null; the old strip loses the handler and is removed from Controls
            // but is not disposed here.
            strip.VisibleChanged += handler;
            this.Controls.Add(strip);
            this.Controls.SetChildIndex(strip, index);
            // Run directly so the chart is fitted around the new strip even if adding it raised no
            // VisibleChanged.
            handler(strip, EventArgs.Empty);
        }

        public HierarchyMenuStrip GetChartMenuStrip()
        {
            // GetChartMenuStrip maps to hierarchy1.BlankMenu, the secondary strip to NodeMenu and
            // the tertiary strip to ChartMenu.
            return hierarchy1.BlankMenu;
        }
        public void SetChartMenuStrip(HierarchyMenuStrip value) { hierarchy1.BlankMenu = value; }

        public HierarchyMenuStrip GetSecondaryMenuStrip()
        {
            return hierarchy1.NodeMenu;
        }
        public void SetSecondaryMenuStrip(HierarchyMenuStrip value) { hierarchy1.NodeMenu = value; }
        public HierarchyMenuStrip GetTertiaryMenuStrip()
        {
            return hierarchy1.ChartMenu;
        }
        public void SetTertiaryMenuStrip(HierarchyMenuStrip value) { hierarchy1.ChartMenu = value; }

        public bool IsPreviewVisible()
        {
            return m_bPreviewVisible;
        }
        public void SetPreviewVisible(bool value)
        {
            // The flag also gates btnPreview_Click, which opens the pane only while it is true.
            m_bPreviewVisible = value; btnPreview.Visible = value;

            // With a pane built: if shown it is closed, then the second call reopens it when value
            // is true, or closes it again when false. A hidden pane with value true is opened by
            // the second call.
            if (m_pnlPreview != null)
            {
                if (App.PreviewShown == true)
                    this.btnPreview_Click(null, null);

                this.btnPreview_Click(null, null);
            }
        }

        /// <summary>
        /// Gets whether the full screen button shows or not
        /// </summary>
        public bool IsFullScreenVisible()
        {
            return m_bFullScreenVisible;
        }
        public void SetFullScreenVisible(bool value)
        {
            m_bFullScreenVisible = value; tbtnFullScreen.Visible = value;
        }

        /// <summary>
        /// Gets the size of preview pane, percentage value
        /// </summary>
        public int GetPreviewPercent()
        {
            return m_iPreviewPercent;
        }
        /// <summary>
        /// Sets the size of preview pane, percentage value
        /// </summary>
        public void SetPreviewPercent(int value)
        {
            // Accepted range is 10 to 50; a value outside it leaves both fields unchanged.
            if (!ChartEngine.EnsureRange(StringTable.GetString(1336514831), value, 10, 50))
                return;

            m_iPreviewPercent = value;
            // Example: 40 gives 0.4, the fraction LayoutPreviewPanel multiplies the control's
            // width and height by.
            m_fPreviewPercent = (float)value / 100;

            // Closing and reopening the pane, as in SetPreviewVisible, makes the new size take
            // effect at once when the pane is allowed to show.
            if (m_pnlPreview != null)
            {
                if (App.PreviewShown == true)
                    this.btnPreview_Click(null, null);

                this.btnPreview_Click(null, null);
            }
        }

        public bool IsZoomVisible()
        {
            return this.App.zoomVisible;
        }
        public void SetZoomVisible(bool value)
        {
            // The engine flag and the slider's visibility are set together.
            this.App.zoomVisible = value;
            this.ZoomSlider.Visible = value;
        }
        public bool IsFitToWidth()
        {
            return this.App.FitToWidth;
        }
        public void SetFitToWidth(bool value)
        {
            // Flags from here to SetExpandable are stored in the engine only; nothing is redrawn
            // by these setters.
            this.App.FitToWidth = value;
        }
        public bool IsAnimated()
        {
            return this.App.Animated;
        }
        public void SetAnimated(bool value)
        {
            this.App.Animated = value;
        }
        public bool IsExpandable()
        {
            return this.App.Expandable;
        }
        public void SetExpandable(bool value)
        {
            this.App.Expandable = value;
        }

        public int GetZoomPercent()
        {
            return App.ZoomPercent;
        }
        public void SetZoomPercent(int value)
        {
            // Accepted range is 10 to 50; the value becomes both App.ZoomPercent and the slider's
            // maximum.
            if (!ChartEngine.EnsureRange(StringTable.GetString(1336514843), value, 10, 50))
                return;

            this.App.ZoomPercent = value;
            ZoomSlider.SetMaximum(value);
            // A lower maximum can pull the slider down; the chart follows it.
            ZoomSlider_Scroll(null, null);
        }

        public int GetSliderValue()
        {
            return ZoomSlider.GetValue();
        }
        public void SetSliderPosition(int value)
        {
            // Position must lie between 1 and the current App.ZoomPercent, so a zoom percent of 30
            // rejects 31.
            if (!ChartEngine.EnsureRange(StringTable.GetString(1336514279), value, 1, this.App.ZoomPercent))
                return;
            ZoomSlider.SetValue(value);
            ZoomSlider_Scroll(null, null);
        }

        /// <summary>
        /// Replaces Control.Refresh without calling the base method: nodes are rebuilt from the
        /// source, then the chart is redrawn.
        /// </summary>
        public override void Refresh()
        {
            App.RefreshNodes();

            App.RefreshChart();
        }

        internal void TogglePreviewPanel()
        {
            // Does nothing when the preview is not allowed.
            if (this.m_bPreviewVisible)
            {
                bool previewShown = App.PreviewShown;
                // Closes the pane first if open, so btnPreview_Click's close branch runs on a pane
                // that still exists.
                if (App.PreviewShown)
                    this.btnPreview_Click(null, null);
                if (m_pnlPreview != null)
                {
                    // This assumes the preview registered itself in App.HostedCharts at index 1 while it was
                    // open.
                    App.HostedCharts.RemoveAt(1);
                    // Disposing the panel disposes its children too, including the preview chart
                    // and the grip picture.
                    m_pnlPreview.Dispose();
                    m_pnlPreview = null;

                    // With m_pnlPreview now null, reopening builds a fresh pane and preview chart.
                    if (previewShown)
                        this.btnPreview_Click(null, null);
                }
            }
        }

        internal void ApplyDockingMode()
        {
            // Only the main chart takes part in docking and dragging; the preview chart is left as
            // laid out by its pane.
            if (hierarchy1.PreviewMode == 0)
            {
                btnResize.Visible = App.ChartResizable;
                // Anchors do not move a hidden control under Mono, so the grip is put in the corner.
                btnResize.Location = new Point(Width - btnResize.Width, Height - btnResize.Height);
                // A docked control has its bounds set by its parent, so moving or resizing needs
                // Dock set to None.
                if (App.ChartResizable == true || App.ChartMovable == true)
                {
                    // The original dock is kept only before the watcher exists. Example: Fill,
                    // then resizable gives None, not resizable restores Fill, resizable again
                    // keeps Fill saved.
                    if (messageWatcher == null)
                        m_DockStyle = this.Dock;
                    this.Dock = DockStyle.None;

                    // 不允许多次重复引用
                    if (messageWatcher == null)
                    {
                        // The watcher and the four providers are created once and kept for the
                        // control's life, even after Dock is restored.
                        messageWatcher = new MessageWatcher(this, true, this.hierarchy1.PreviewMode);
                        m_broadcastProviders = new EventBroadcastProvider[4];
                        m_broadcastProviders[0] = EventBroadcastProvider.Attach(this, StringTable.GetString(1336514289));
                        m_broadcastProviders[1] = EventBroadcastProvider.Attach(this, StringTable.GetString(1336514241));
                        m_broadcastProviders[2] = EventBroadcastProvider.Attach(this, StringTable.GetString(1336514263));
                        m_broadcastProviders[3] = EventBroadcastProvider.Attach(this, StringTable.GetString(1336514215));
                    }
                }
                else if (m_DockStyle.HasValue)
                    this.Dock = m_DockStyle.Value;
            }
        }

        private void HierarchyWin_Resize(object sender, System.EventArgs e)
        {
            // Nothing to lay out until the preview pane has been built.
            if (m_pnlPreview == null) return;

            if (App.PreviewShown == true)
            {
                // The pane is hidden while its sizes change and shown again after, so it is not
                // drawn mid-layout.
                m_pnlPreview.Visible = false;

                LayoutPreviewPanel();
                m_pnlPreview.Visible = true;
            }
        }

        private void LayoutPreviewPanel()
        {
            if (m_pnlPreview == null)
                return;

            // Example: a 600x400 control at 0.4 gives a 240x160 pane.
            m_pnlPreview.Width =
                (int)(this.Width * m_fPreviewPercent);
            m_pnlPreview.Height =
                (int)(this.Height * m_fPreviewPercent);
            m_pnlPreview.Controls[StringTable.GetString(1336514904)].Width
                = m_pnlPreview.Width;
            m_pnlPreview.Controls[StringTable.GetString(1336514904)].Height
                = m_pnlPreview.Height;
            // The 17-pixel offset matches the 17x17 preview button; for 600x400 the pane sits at
            // top 223 and left 343.
            m_pnlPreview.Top
                = this.Height - m_pnlPreview.Height - 17;
            m_pnlPreview.Left = this.Width
                - m_pnlPreview.Width - 17;
            // A visible status strip lifts the pane by its height, e.g. 22 gives top 201.
            if (ctlStatusStrip.Visible == true)
                m_pnlPreview.Top -= ctlStatusStrip.Height;

            HierarchyWin win = m_pnlPreview.Controls[StringTable.GetString(1336514904)] as HierarchyWin;

            // The preview chart's slider is scaled by the same fraction, e.g. 92 wide becomes 36.
            win.ZoomSlider.Width = (int)(ZoomSlider.Width * m_fPreviewPercent);
            win.ZoomSlider.Left = 0;
        }

        private void PreviewGrip_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only between PreviewGrip_MouseDown and PreviewGrip_MouseUp.
            if (this.allowResize == false)
                return;

            // Growth stops at 0.75 and shrinking at 0.25; the check uses the value before this
            // move, so one large move can go past either bound.
            if (this.m_fPreviewPercent <= 0.25 && e.Y > 0
                || this.m_fPreviewPercent >= 0.75 && e.Y < 0)
                return;

            Point pt1 = this.PointToScreen(new Point(m_pnlPreview.Right, m_pnlPreview.Bottom));
            Point pt2 = this.PointToScreen(e.Location);
            // e.Y is relative to the grip at the pane's top-left, so moving up grows the pane.
            // Example: 160 high, e.Y of -10 gives 170, and on a 400-high control 0.425.
            int newHeight = m_pnlPreview.Height - e.Y;

            // Only the float changes here; m_iPreviewPercent keeps the last value set through
            // SetPreviewPercent, and the width follows the same fraction.
            m_fPreviewPercent = (float)newHeight / this.Height;

            LayoutPreviewPanel();
        }

        private void PreviewGrip_MouseDown(object sender, MouseEventArgs e)
        {
            this.allowResize = true;
            // The preview chart is hidden during the drag so only the pane frame changes size; it
            // is shown and redrawn on release.
            m_pnlPreview.Controls[StringTable.GetString(1336514904)].Visible = false;
        }

        private void PreviewGrip_MouseUp(object sender, MouseEventArgs e)
        {
            this.allowResize = false;
            m_pnlPreview.Controls[StringTable.GetString(1336514904)].Visible = true;
            App.RefreshChart();
        }

        private void ZoomSlider_Scroll(object sender, ScrollEventArgs e)
        {
            // The slider value is the zoom level handed to hierarchy1; the setters call this with
            // null arguments.
            ZoomSlider.Refresh();
            hierarchy1.SetZoomLevel(ZoomSlider.GetValue());
        }

        /// <summary>
        /// Unlike SetSliderPosition, no range check is made here.
        /// </summary>
        internal void SetSliderValue(int value)
        {
            ZoomSlider.SetValue(value);
            this.ZoomSlider_Scroll(null, null);
        }

        private void llblUni_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes a StringTable entry to Process.Start; the label is hidden by default.
            Process.Start(StringTable.GetString(1336514230));
        }
        #region Sender Click

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Opens only when not shown and the preview is allowed; in every other case the pane
            // is closed.
            if (!App.PreviewShown && m_bPreviewVisible)
            {
                btnPreview.Image = ImageResources.PreviewOpenImage();// button preview

                // The pane and preview chart are built once and reused on later openings.
                if (m_pnlPreview == null)
                {
                    m_pnlPreview = new Panel();
                    m_pnlPreview.Name = StringTable.GetString(1336514156);// panel
                    m_pnlPreview.BorderStyle = BorderStyle.FixedSingle;
                    m_pnlPreview.Visible = false;
                    this.Controls.Add(m_pnlPreview);

                    m_pnlPreview.Anchor = AnchorStyles.Right |
                        AnchorStyles.Bottom;
                    // The preview is a second HierarchyWin on the same engine and window, so it
                    // draws the same nodes and settings.
                    previewWin = new HierarchyWin(App, this.AppWin);
                    previewWin.App = App;
                    previewWin.Name = StringTable.GetString(1336514904);
                    // The preview chart gets no preview button and no full-screen button of its
                    // own.
                    previewWin.SetPreviewVisible(false);
                    previewWin.SetFullScreenVisible(false);
                    // The settings are the shared engine's, so this chart's own move and resize
                    // values are put back; the preview never moves or resizes in preview mode.
                    bool movable = App.ChartMovable, resizable = App.ChartResizable;
                    previewWin.GetSettings().Chart_Movable = false;
                    previewWin.GetSettings().Chart_Resizable = false;
                    GetSettings().Chart_Movable = movable;
                    GetSettings().Chart_Resizable = resizable;
                    previewWin.btnResize.Visible = false;
                    previewWin.Width = m_pnlPreview.Width;

                    previewWin.Height = m_pnlPreview.Height;

                    // Forwarding is wired only if the host has paint subscribers when the pane is
                    // built; later subscribers reach the preview only after TogglePreviewPanel
                    // rebuilds it.
                    if (this.heAfterRefresh != null)
                    {
                        previewWin.heAfterRefresh += new HierarchyPaintEventHandler(OnPreviewAfterRefresh);
                    }
                    m_pnlPreview.Controls.Add(previewWin);
                    m_pnlPreview.BringToFront();


                    // Grip for resizing the pane; it sits at the top-left because the pane is
                    // anchored to the bottom-right.
                    PictureBox pb = new PictureBox();
                    pb.Image = ImageResources.PreviewGripImage();
                    pb.Size = ImageResources.PreviewGripImage().Size;
                    pb.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    pb.Cursor = Cursors.SizeNWSE;

                    // events
                    pb.MouseDown += new MouseEventHandler(PreviewGrip_MouseDown);
                    pb.MouseUp += new MouseEventHandler(PreviewGrip_MouseUp);
                    pb.MouseMove += new MouseEventHandler(PreviewGrip_MouseMove);

                    m_pnlPreview.Controls.Add(pb);
                    // Index 1 is the grip, added after the preview chart, so it is raised above
                    // the chart.
                    m_pnlPreview.Controls[1].BringToFront();
                }
                App.PreviewShown = true;
                // App.PreviewShown is set first because the resize handler only lays out the pane while PreviewShown
                // is true.
                this.HierarchyWin_Resize(null, null);
                m_pnlPreview.Visible = true;
            }
            else
            {
                // Closing keeps the pane and its chart for the next opening.
                App.PreviewShown = false;
                m_pnlPreview.Visible = false;
                btnPreview.Image = ImageResources.PreviewClosedImage();
            }
        }

        private void OnPreviewAfterRefresh(object sender, Rectangle rectangle, Graphics graphics)
        {
            // The preview's paint event is sent to the host window of the first entry in App.HostedCharts,
            // so the host sees the preview's drawing through its own handler, if it still has one.
            if (App.HostedCharts[0].HostWindow.heAfterRefresh != null)
                App.HostedCharts[0].HostWindow.heAfterRefresh(sender, rectangle, graphics);
        }

        /// <summary>
        /// Starts the vertical chain from the full height: the top strip is taken off first, then
        /// ctlToolStripMenu_VisibleChanged and ctlStatusStrip_VisibleChanged take off their strips.
        /// </summary>
        private void ctlToolStripTop_VisibleChanged(object sender, EventArgs e)
        {
            hierarchy1.Top = 0;

            hierarchy1.Height = this.Height;

            // In preview mode the chart keeps the full height whatever strips are visible.
            if (hierarchy1.PreviewMode == 0 && ctlToolStripTop.Visible == true)
            {
                ctlToolStripTop.Dock = DockStyle.Top;
                hierarchy1.Top += ctlToolStripTop.Height;
                hierarchy1.Height -= ctlToolStripTop.Height;
            }
        }

        private void ctlToolStripLeft_VisibleChanged(object sender, EventArgs e)
        {
            // Horizontal counterpart: resets the chart to full width, then leaves room for the
            // left strip when visible.
            hierarchy1.Left = 0;

            hierarchy1.Width = this.Width;

            if (hierarchy1.PreviewMode == 0 && ctlToolStripLeft.Visible == true)
            {
                ctlToolStripLeft.Dock = DockStyle.Left;
                hierarchy1.Left += ctlToolStripLeft.Width;
                hierarchy1.Width -= ctlToolStripLeft.Width;
            }
        }

        private void ctlToolStripMenu_VisibleChanged(object sender, EventArgs e)
        {
            // Resets the vertical bounds before adding the menu strip's offset, so repeated calls
            // do not stack offsets.
            ctlToolStripTop_VisibleChanged(null, null);

            if (hierarchy1.PreviewMode == 0)
            {
                if (ctlToolStripMenu.Visible == true)
                {
                    ctlToolStripMenu.Dock = DockStyle.Top;
                    // Example: 400 high with top and menu strips of 25 each gives Top 50 and
                    // Height 350.
                    hierarchy1.Top += ctlToolStripMenu.Height;
                    hierarchy1.Height -= ctlToolStripMenu.Height;
                }
            }
        }

        private void ctlStatusStrip_VisibleChanged(object sender, EventArgs e)
        {
            // Every visibility change of the top, menu or status strip runs the whole chain
            // through here.
            ctlToolStripMenu_VisibleChanged(null, null);

            if (hierarchy1.PreviewMode == 0)
            {
                // With a 22-high status strip the example height becomes 328.
                if (ctlStatusStrip.Visible == true)
                    hierarchy1.Height -= ctlStatusStrip.Height;
                // The chain runs for any strip, so the slider and preview button shift only when
                // the status strip's visibility really changes; otherwise each call would move
                // them again.
                if (ctlStatusStrip.Visible != m_LastStatusStripVisibility)
                {
                    m_LastStatusStripVisibility = ctlStatusStrip.Visible;

                    // The pane reads ctlStatusStrip.Visible to place itself above the strip.
                    this.LayoutPreviewPanel();

                    if (ctlStatusStrip.Visible == true)
                    {
                        ctlStatusStrip.Dock = DockStyle.Bottom;
                        ZoomSlider.Top -= ctlStatusStrip.Height;
                        btnPreview.Top -= ctlStatusStrip.Height;
                    }
                    else
                    {
                        ZoomSlider.Top += ctlStatusStrip.Height;
                        btnPreview.Top += ctlStatusStrip.Height;
                    }
                }
            }
        }

        internal void OnExpandAllClick(object sender, EventArgs e)
        {
            // Expand and collapse act as a pair: whichever was used is disabled and the other
            // enabled.
            hierarchy1.ExpandAllNodes(null, null);

            tsiExpandAll.Enabled = false;
            tsiCollapseAll.Enabled = true;
        }

        internal void OnCollapseAllClick(object sender, EventArgs e)
        {
            hierarchy1.CollapseAllNodes(null, null);

            tsiExpandAll.Enabled = true;
            tsiCollapseAll.Enabled = false;
        }

        private void tsiDrawDirect_Click(object sender, EventArgs e)
        {
            // Each layout and connector item calls its hierarchy1 method with null arguments.
            hierarchy1.SetLayoutDirectDraw(null, null);
        }

        private void tsiDrawFlexi_Click(object sender, EventArgs e)
        {
            hierarchy1.SetLayoutFlexiDraw(null, null);
        }

        private void tsiDrawFlexiExtended_Click(object sender, EventArgs e)
        {
            hierarchy1.SetLayoutFlexiExtended(null, null);
        }

        private void tsiDrawWideView_Click(object sender, EventArgs e)
        {
            // This item toggles compact layout in the chart, while tsiWideView flips the
            // Chart_WideView setting.
            hierarchy1.ToggleCompactLayout(null, null);
        }

        private void tsiConnectorBranch_Click(object sender, EventArgs e)
        {
            hierarchy1.SetConnectorBranch(null, null);
        }

        private void tsiConnectorDirect_Click(object sender, EventArgs e)
        {
            hierarchy1.SetConnectorDirect(null, null);
        }

        private void tsiConnectorHook_Click(object sender, EventArgs e)
        {
            hierarchy1.SetConnectorHook(null, null);
        }

        private void toolStripDDBtnNodesDraw_DropDownOpened(object sender, EventArgs e)
        {
            // The item for the current layout ends disabled and checked, the others enabled and
            // unchecked; the later Checked assignments set the final marks.
            tsiDrawDirect.Enabled = tsiDrawDirect.Checked =
                    !(App.LayoutMode == ChartLayoutType.DirectDraw);
            tsiDrawFlexi.Enabled =
                !(App.LayoutMode == ChartLayoutType.FlexiDraw);
            tsiDrawFlexiExtended.Enabled =
                !(App.LayoutMode == ChartLayoutType.FlexiExtended);
            // Example: in FlexiDraw mode Flexi Draw is disabled and checked, Direct Draw and Flexi
            // 2 are enabled and unchecked.
            tsiDrawWideView.Checked = App.CompactLayout;

            tsiDrawDirect.Checked =
                !tsiDrawDirect.Enabled;
            tsiDrawFlexi.Checked =
                !tsiDrawFlexi.Enabled;
            tsiDrawFlexiExtended.Checked =
                !tsiDrawFlexiExtended.Enabled;
        }

        private void toolStripDDBtnNodesConn_DropDownOpened(object sender, EventArgs e)
        {
            // Same scheme for connectors: the current type's item is disabled and checked, e.g.
            // Hook mode leaves Branch and Direct enabled.
            tsiConnectorBranch.Enabled = tsiConnectorBranch.Checked =
                    !(App.ConnectorType == ConnectorLineType.Branch);
            tsiConnectorDirect.Enabled = tsiConnectorDirect.Checked =
                !(App.ConnectorType == ConnectorLineType.Direct);
            tsiConnectorHook.Enabled = tsiConnectorHook.Checked =
                !(App.ConnectorType == ConnectorLineType.Hook);

            tsiConnectorBranch.Checked =
                !tsiConnectorBranch.Enabled;
            tsiConnectorDirect.Checked =
                !tsiConnectorDirect.Enabled;
            tsiConnectorHook.Checked =
                !tsiConnectorHook.Enabled;
        }

        private void tsiWideView_Click(object sender, EventArgs e)
        {
            // Flips the setting on the shared settings and redraws.
            this.GetSettings().Chart_WideView = !this.GetSettings().Chart_WideView;
            App.RefreshChart();
        }

        private void tstxtSearch_TextChanged(object sender, EventArgs e)
        {
            // -2 marks the highlight-all state set by OnHighlightAllClick; new input leaves it,
            // resets to -1 and redraws before searching.
            if (App.SearchIndex == -2)
            {
                App.SearchIndex = -1;
                App.RefreshChart();
            }

            // The combo index is cast straight to SearchType, so the General, Regex, Wildcard item
            // order must match that enum's values.
            App.SearchAndShow(tstxtSearch.Text, tsbtnMatchCase.Checked, (SearchType)tscmbSearchType.SelectedIndex);

            this.UpdateToolStripSearchInfo();
        }
        private void UpdateToolStripSearchInfo()
        {
            int count = 0;
            if (App.SearchResults != null)
            {
                count = App.SearchResults.Count;
            }

            // Zero or one match disables next, previous and highlight-all.
            if (count == 0 || count == 1)
            {
                // no results
                tsbtnNext.Enabled =
                    tsbtnPrevious.Enabled =
                    tsbtnHighlightAll.Enabled = false;
            }
            else
            {
                // at least one found
                tsbtnHighlightAll.Enabled = true;

                // With two or more matches, buttons follow position. Example with 3: index 2
                // enables only previous, index 0 only next, index 1 both; -1 also enables both.
                if (App.SearchIndex == ((count == 0) ? 0 : count - 1))
                {
                    // we are at the last found
                    tsbtnNext.Enabled = false;
                    tsbtnPrevious.Enabled = true;
                }
                else if (App.SearchIndex == 0)
                {
                    // we are at the first found
                    tsbtnNext.Enabled = true;
                    tsbtnPrevious.Enabled = false;
                }
                else
                {
                    tsbtnNext.Enabled = tsbtnPrevious.Enabled = true;
                }
            }

            // Negative indexes, -1 or -2, show an empty label; others are shown 1-based.
            tslblIndex.Text = (App.SearchIndex < 0) ? string.Empty :
                (App.SearchIndex + 1).ToString();

            // The highlight-all button shows the match count as its text.
            tsbtnHighlightAll.Text = count.ToString();
        }

        private void tsbtnSearchDetails_Click(object sender, EventArgs e)
        {
            // All six detail controls follow tsbtnNext's current visibility, so they always open
            // and close together.
            tsbtnNext.Visible =
                tslblIndex.Visible =
                tsbtnPrevious.Visible =
                tsbtnHighlightAll.Visible =
                tsbtnMatchCase.Visible =
                tscmbSearchType.Visible =
                !tsbtnNext.Visible;

            if (tsbtnNext.Visible)
            {
                // Opening the details re-runs the search so the counts and buttons are current.
                this.tstxtSearch_TextChanged(null, null);

                tsbtnSearchDetails.Image = ImageResources.SearchDetailsOpenImage();
            }
            else
            {
                tsbtnSearchDetails.Image = ImageResources.SearchDetailsClosedImage();
            }
        }

        internal void OnNextClick(object sender, EventArgs e)
        {
            // MoveSearchMatch takes 1 for next, -1 for previous and 0 for all matches.
            App.MoveSearchMatch(1);// next
            this.UpdateToolStripSearchInfo();
        }

        internal void OnPreviousClick(object sender, EventArgs e)
        {
            App.MoveSearchMatch(-1);// pre
            this.UpdateToolStripSearchInfo();
        }

        internal void OnHighlightAllClick(object sender, EventArgs e)
        {
            App.MoveSearchMatch(0);// all
            tsbtnNext.Enabled =
            tsbtnPrevious.Enabled = false;

            // Next and previous stay disabled until the next text change, which resets -2 to -1.
            App.SearchIndex = -2;
        }

        private void tsbtnMatchCase_CheckStateChanged(object sender, EventArgs e)
        {
            tsbtnMatchCase.Image = tsbtnMatchCase.Checked ?
                ImageResources.MatchCaseOnImage() : ImageResources.MatchCaseOffImage();
            // Changing case sensitivity re-runs the search with the current text.
            this.tstxtSearch_TextChanged(null, null);
        }

        private void tscmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tstxtSearch_TextChanged(null, null);
        }

        private void tstxtSearch_Enter(object sender, EventArgs e)
        {
            // Only the initial placeholder text is cleared on focus; clearing raises TextChanged
            // and runs a search with empty text.
            if (tstxtSearch.Text == StringTable.GetString(1336514145))
            {
                tstxtSearch.Text = string.Empty;
            }
        }

        internal List<TreeNode> Search(string text, bool matchCase, SearchType searchType)
        {
            // Each assignment that changes a value raises its change event and re-runs the search;
            // values equal to the current ones raise nothing, so if all match, the stored results
            // are returned without a new search.
            tscmbSearchType.SelectedIndex = (int)searchType;
            tsbtnMatchCase.Checked = matchCase;
            tstxtSearch.Text = text;

            return App.SearchResults;
        }

        internal void ClearSearch()
        {
            // Setting the text can itself run an empty search; the results and index are then
            // cleared directly so the buttons end disabled and the index label empty.
            tstxtSearch.Text = string.Empty;
            App.SearchResults = null;
            App.SearchIndex = -1;
            UpdateToolStripSearchInfo();
        }

        #endregion
        private void btnHome_Click(object sender, EventArgs e)
        {
            // Drops the navigation history and points the chart back at the source tree's root
            // nodes before rebuilding the node table and redrawing.
            App.NavigationStack.Clear();
            App.CurrentNodes = this.App.SourceTree.Nodes;
            App.BuildNodeTable();
            App.RefreshChart();
        }

        private void btnResize_MouseDown(object sender, MouseEventArgs e)
        {
            // Press starts a resize; the cursor shows the direction.
            this.Cursor = Cursors.PanSE;
            this.m_resizeMouseDown = true;
        }

        private void btnResize_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_resizeMouseDown)
            {
                this.SuspendLayout();

                // e.X and e.Y are offsets inside the 8x8 grip; with the pointer at (20, 5) the
                // control grows 20 wide and 5 high. The grip is anchored bottom-right, so it moves
                // with the edge and the next offset is measured from there.
                this.Width += e.X;
                this.Height += e.Y;

                this.Cursor = Cursors.PanSE;

                this.ResumeLayout();
            }
        }

        private void btnResize_MouseUp(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
            this.m_resizeMouseDown = false;
        }

        private void btnResize_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the grip ends the resize but leaves the cursor as set by the press.
            if (this.m_resizeMouseDown)
            {
                this.m_resizeMouseDown = false;
            }
        }

        private void tbtnFullScreen_Click(object sender, EventArgs e)
        {
            // Embedding against the top-level control is the panel's job; SetFullScreenState reads
            // its Embedded flag to decide whether to call this.
            tbtnFullScreen.Embed(this.TopLevelControl, this);
        }
        #endregion
    }
}
