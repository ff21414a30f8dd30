/*
 * Renders a hierarchy chart as an ASP.NET web control. The chart is drawn on the server, stored as
 * a JPEG in session state, and fetched by an image tag that requests the same page again with an
 * hchartdemo query. On a normal request, RenderContents raises the data and draw events, calls
 * drawChartImages and getHtmlStr, and caches the tree, HTML and menu options in session under a
 * per-instance prefix kept in control state. On the image request, OnInit skips postback
 * registration and OnPreRender writes the stored bytes, so Render adds nothing else. Client
 * scripts post back through RaisePostBackEvent, which rebuilds the tree from session, applies an
 * expand, collapse, layout or zoom command and raises the node events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using System.Drawing.Imaging;

namespace ZenviZo.Hierarchy
{
  /// <summary>
  /// Represents the Web control Hierarchy that displays hierarchical structured data as a flexible chart for the Web.&lt;br/&gt;
  /// The Hierarchy web control is highly customizable and comes with large set of properties to define and redefine the data, appearance, behaviour, events and the web-features of the chart.&lt;br/&gt;For property reference, look at the properties below.
  /// </summary>
  [PropertyTab(typeof(PropertyTabType), PropertyTabScope.Component)]
  [LicenseProvider(typeof(ChartLicenseProvider))]
  [ToolboxBitmap(typeof(HierarchyWeb), "pic.hchart.bmp")]
  [ToolboxData("<{0}:HierarchyWeb runat=server></{0}:HierarchyWeb>")]
  [Guid("DF2C1388-AD52-4407-A0FA-BAAF65D65A30")]
  [DefaultProperty("Image")]
  [DefaultEvent("ItemClicked")]
  public sealed class HierarchyWeb :
    WebControl
    ,
    IPostBackEventHandler
  {
    #region declarations

    /// <summary>
    /// Drawing engine shared with the data, tools and settings objects built in the constructor;
    /// every chart option below reads or writes it.
    /// </summary>
    private ChartEngine engine;
    private HierarchyData hcData;
    private HierarchyTools hcTools;
    private AppearanceSettings hcAppearance;
    /// <summary>
    /// imageServed marks a request that already wrote image bytes, so Render skips the HTML;
    /// drawHandled limits the draw event to one raise per request.
    /// </summary>
    private bool imageServed, drawHandled;

    /// <summary>
    /// Filled by the license check in the constructor; while it is null, CreateChildControls stops
    /// early and RenderContents writes a license message instead of a chart.
    /// </summary>
    private License hcLicense;

    /// <summary>
    /// Context-menu expand-all and collapse-all state, carried across postbacks through session by
    /// saveCtxMenuParams and readCtxMenuParams.
    /// </summary>
    internal bool expandAll, collapseAll;
    private bool hcRefreshNeeded;
    /// <summary>
    /// Session key of the current chart JPEG. It is built from UniqueID plus a millisecond
    /// timestamp when rendering, and read from the hchart_id query on an image request.
    /// </summary>
    private string chartImageId;
    /// <summary>
    /// Prefix for every Session_Set and Session_Get key, so two charts on one page or two page
    /// views keep their entries apart; it travels in control state.
    /// </summary>
    private string sessionKeyPrefix;

    /// <summary>
    /// Nodes drawn by the last export, with their rectangles. getHtmlStr and the tooltip strip
    /// iterate its values in the same sorted order, which keeps node index k at x offset 200*k in
    /// the strip.
    /// </summary>
    internal SortedList<String, DrawnNode> NodeDataList;
    internal int nodeSpacing;

    private System.Windows.Forms.TreeNode clickedTreeNode;
    /// <summary>
    /// Lightweight copy of the tree (names, text, expand flags) stored in session as "HCCCCC", so
    /// postbacks can rebuild engine.CurrentNodes without reloading data.
    /// </summary>
    internal TreeLevel<NodeInfo> sessionTree;

    protected string PostBackStr;

    /// <summary>
    /// True when the request carries an hchartdemo query, meaning the browser is only fetching the
    /// chart image.
    /// </summary>
    private bool chartIsOnRender;

    /// <summary>
    /// Holds the full chart image, and then each node picture in turn, while drawChartImages runs.
    /// </summary>
    private Bitmap chartImage;

    /// <summary>
    /// Counter for generated node names "GuiD0", "GuiD1" and so on; it is reset each time a web
    /// tree is converted.
    /// </summary>
    private int nextNodeId;
    /// <summary>
    /// Command name taken from __EVENTARGUMENT and its value from __SCRIPTCALLEVENTARGUMENT. Both
    /// are read in RaisePostBackEvent and consulted later by hsLiteToTree and CreateChildControls.
    /// </summary>
    private string postBackArgument;
    private string postBackValue;
    /// <summary>
    /// Set by hsLiteToTree to the session-tree entry whose name matches the expand target, so its
    /// ancestors can be marked expanded afterwards.
    /// </summary>
    private TreeLevel<NodeInfo> clickedLevel;

    /// <summary>
    /// Starts true. Node clicks and the two transparency menu toggles clear it so that
    /// RenderContents can reuse the cached HTML from session.
    /// </summary>
    private bool hcRedrawNeeded = true;
    private bool imgTitleBarVisible = true;
    private string imgTitleText = "Hierarchy Chart";
    private int imgTitleHeight = 25;
    private string imgTitleHtml = string.Empty;
    private string imgLoadingHtml = "Loading...";
    private Color m_backcolor = Color.LightBlue;
    /// <summary>
    /// Scale applied to the exported image size; 1 means 100 percent, and an hpZoomValue of 150
    /// gives 1.5.
    /// </summary>
    private float zoomFactor = 1f;

    #endregion

    #region constructor - HierarchyWeb()
    /// <summary>
    /// Initializes a new instance of the &lt;see cref="HierarchyWeb"/&gt; class.
    /// </summary>
    public HierarchyWeb()
      : base()
    {
      // The data and tools objects receive the engine by reference, so they and this control all
      // work on one engine instance.
      engine = new ChartEngine(ChartMode.Web);
      hcAppearance = new AppearanceSettings();
      hcData = new HierarchyData(ref engine);
      hcTools = new HierarchyTools(ref engine);
      engine.SetSettings(new HierarchySettings(ref engine));

      // Default brushes are assigned only where the engine left them null, so brushes that already
      // exist are kept.
      if (engine.backBrush == null)
      {
        engine.backBrush = new HierarchyBrush(ChartDefaults.SelectionColor);
        engine.backBrush.Color2 = ChartDefaults.PositiveColor;
        engine.backBrush.BrushType = BrushType.LinearGradientBrush;
        engine.backBrush.GradientOrientation = GradientModeType.Vertical;
      }
      if (engine.nodeBrush == null) engine.nodeBrush = new HierarchyBrush(ChartDefaults.TextColor);

      if (engine.nodeBackBrush == null) engine.nodeBackBrush = new HierarchyBrush(ChartDefaults.LinkColor);

      engine.ownerControl = this;

      ChartEngine.currentLogo = ChartEngine.smallLogo;

      // LicenseManager.IsValid fills hcLicense. The warning appears only when the check fails on a
      // design surface, while a null hcLicense also blocks drawing later at run time.
      if (!LicenseManager.IsValid(typeof(HierarchyWeb), this, out hcLicense) && this.Site != null && this.Site.DesignMode)
      {
        ChartEngine.ShowMessage("You are using Hierarchy control on a Design surface at least once.<br/> This is a licensing violation!<br/>Purchase a license from Evdanix International Private Limited.");
      }
    }
    #endregion

    /// <summary>
    /// Determines whether chartobject is on HPrendr routine or not
    /// </summary>
    /// <returns></returns>
    public bool hmIsOnRender()
    {
      // True only during a request for the chart image itself, as set in OnInit.
      return this.chartIsOnRender;
    }

    #region OnInit(EventArgs e)
    /// <summary>
    /// Raises the Init event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInit(EventArgs e)
    {
      // Image requests return before registering for control state or postback events, because
      // they only stream bytes in OnPreRender.
      this.chartIsOnRender = Page.Request.QueryString["hchartdemo"] != null;
      if (this.chartIsOnRender)
      {
        return;
      }

      PostBackStr = Page.ClientScript.GetPostBackEventReference(this, "HierarchyWeb");
      // Control state carries sessionKeyPrefix across postbacks; without it, the session entries
      // written by earlier requests could not be found.
      this.Page.RegisterRequiresControlState(this);
      // The chart's scripts post with no target; a postback of another control is that control's.
      if (string.IsNullOrEmpty(Page.Request.Form["__EVENTTARGET"]))
        this.Page.RegisterRequiresRaiseEvent(this);

      base.OnInit(e);
    }
    #endregion

    #region CreateChildControls
    /// <summary>
    /// Creates the child controls.
    /// </summary>
    protected override void CreateChildControls()
    {
      try
      {
        // Copies hpBackColor into the WebControl BackColor each time the children are created.
        this.BackColor = m_backcolor;
        if ((this.Site == null) || !this.Site.DesignMode)
        {
          // Transparent modes get a hand cursor, a transparent background unless one was already
          // set, and the ImageStyle or ImageStyleSafe CSS class. When both flags are set, the safe
          // class wins because it is assigned last.
          if (engine.isTransparent || engine.isTransparentSafe)
          {
            this.Style["cursor"] = "hand";
            if (this.Style["background-color"] == null)
            {
              this.Style["background-color"] = "transparent";
            }
            if (this.Style["background-image"] == null)
            {
              this.Style["background-image"] = "";
            }
            if (engine.isTransparent)
            {
              this.CssClass = "ImageStyle";
            }
            if (engine.isTransparentSafe)
            {
              this.CssClass = "ImageStyleSafe";
            }
          }
          else
          {
            this.Style["cursor"] = "pointer";
            // Leaving transparent mode removes only a class that transparent mode set; any other
            // CSS class stays.
            if (this.CssClass.StartsWith("ImageStyle"))
            {
              this.CssClass = string.Empty;
            }
          }
        }

        if (hcLicense == null) return;

        // A postback command other than a node click needs the draw settings applied.
        // onHeHierarchyDraw does nothing if it already ran in this request.
        if ((this.postBackArgument != null) && (this.postBackArgument != "jsNodeClick"))
        {
          onHeHierarchyDraw();
        }
      }
      catch (Exception)
      {
        // On failure, the cached session entries and the current nodes are dropped so the next
        // render reloads data, and the draw event is raised directly.
        clearSession();
        engine.CurrentNodes = null;
        if (heHierarchyDraw != null)
        {
          heHierarchyDraw(this, new EventArgs());
        }
      }

      base.CreateChildControls();

    }
    #endregion

    #region private string drawChartImages(string chartImgId)
    /// <summary>
    /// Exports the chart at the control size scaled by zoomFactor and stores it as a JPEG in
    /// session under the given id. When node tooltips are on, it also stores a strip of 200x200
    /// node pictures under the id plus ".ntd". Returns the engine's error text, or empty on
    /// success. Example: 800x600 with a 25px title bar and zoomFactor 1.5 exports 1200x862, since
    /// 575*1.5 = 862.5 is truncated.
    /// </summary>
    private string drawChartImages(string chartImgId)
    {
      Bitmap bmp = null;
      string res = string.Empty;
      try
      {
        int h = (int)Height.Value;
        if (imgTitleBarVisible)
        {
          h = h - imgTitleHeight;
        }
        res = engine.ExportImage((int)(Width.Value * zoomFactor), (int)(h * zoomFactor), out chartImage);

        // NodeDataList is taken before the error check, so it is updated even when the export
        // reports an error.
        NodeDataList = engine.NodeTable;

        if (res != string.Empty)
        {
          // On error the image is dropped; when errors are hidden, RenderContents then writes "No
          // chart to display!".
          chartImage = null;
          return res;
        }

        MemoryStream ms = new MemoryStream();
        chartImage.Save(ms, ImageFormat.Jpeg);
        // Raw keys skip sessionKeyPrefix because the image request that reads them is a plain GET
        // without control state; the id already contains UniqueID and a timestamp.
        Session_SetRaw(chartImgId, ms);
        if (engine.ShowNodeToolTip)
        {
          // One 200-pixel slot per drawn node, laid out left to right; three nodes give a 600x200
          // bitmap.
          bmp = new Bitmap(200 * NodeDataList.Count, 200);
          Graphics g = Graphics.FromImage(bmp);
          int i = 0;
          foreach (DrawnNode n in NodeDataList.Values)
          {
            System.Windows.Forms.TreeNode tn = n.Node;
            // The previous picture (on the first pass, the full chart, which is already saved) is
            // disposed before DrawNodePicture replaces chartImage.
            chartImage.Dispose();
            engine.DrawNodePicture(out chartImage, 200, 200, ref tn);
            g.DrawImage(
              chartImage,
              new Rectangle(i, 0, 200, 200)
              );
            i += 200;
          }
          g.Dispose();
          chartImage.Dispose();
          MemoryStream imageStream = new MemoryStream();
          bmp.Save(imageStream, ImageFormat.Jpeg);
          Session_SetRaw(chartImgId + ".ntd", imageStream);
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        // Both bitmaps are disposed whether or not drawing succeeded.
        if (bmp != null)
        {
          bmp.Dispose();
        }
        if (chartImage != null)
        {
          chartImage.Dispose();
        }
      }
      return res;
    }
    #endregion

    #region protected override void LoadControlState(object savedState)
    /// <summary>
    /// Reads the pair written by SaveControlState: the base state first, then the session key
    /// prefix.
    /// </summary>
    protected override void LoadControlState(object savedState)
    {
      object[] myState = (object[])savedState;
      if (myState == null)
      {
        return;
      }
      base.LoadControlState(myState[0]);
      sessionKeyPrefix = myState[1] as string;
    }
    #endregion

    #region protected override object SaveControlState()
    /// <summary>
    /// Creates the prefix on the first save from UniqueID and a millisecond timestamp; later saves
    /// write back the value loaded from control state, so every request of one page view shares it.
    /// Saving happens before Render, so the Session_Set calls in RenderContents already see the
    /// prefix.
    /// </summary>
    protected override object SaveControlState()
    {
      object[] myState = new object[2];
      myState[0] = base.SaveControlState();

      // Save additional state.
      if (sessionKeyPrefix == null)
      {
        sessionKeyPrefix = this.UniqueID + DateTime.Now.ToString("yyyyMMMMddHH.mmssfff");
      }
      myState[1] = sessionKeyPrefix;
      return myState;
    }
    #endregion

    #region events
    /// <summary>
    /// Raised from RaisePostBackEvent for a "jsNodeClick" command, with the node found by name.
    /// </summary>
    [Category("Hierarchy_Events")]
    [Description("Raised when a node is clicked by mouse.")]
    public event HierarchyEventHandler heNodeClick;

    /// <summary>
    /// Raised for the expand-invoke, collapse-invoke and ExpandAll commands.
    /// </summary>
    [Category("Hierarchy_Events")]
    [Description("Raised when a node is expanded or collapsed.")]
    public event HierarchyEventHandler heNodeExpandCollapse;

    /// <summary>
    /// Raised from RenderContents with null arguments when no nodes are loaded or hpRefreshNeeded
    /// is set; handlers load data through hpcData or the data properties.
    /// </summary>
    [Category("Hierarchy_Events")]
    [Description("Raised when chart data is needed. Load data to the control here.")]
    public event HierarchyLoadEventHandler heHierarchyData;

    /// <summary>
    /// Raised through onHeHierarchyDraw, at most once per request and only while a redraw is
    /// needed.
    /// </summary>
    [Category("Hierarchy_Events")]
    [Description("Raised when the chart drawing is to be refreshed. Set the chart drawing settings here.")]
    public event HierarchyLoadEventHandler heHierarchyDraw;
    #endregion

    #region HierarchySettings hpcSettings
    [Category("Hierarchy_Brush")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [ParenthesizePropertyName(true)]
    [DefaultValue(null)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Description("Property collection of chart and node settings. See the members.")]
    public HierarchySettings hpcSettings
    {
      get
      {
        return engine.Settings;
      }
    }

    #endregion

    #region HierarchyData hpcData
    [DefaultValue(null)]
    [ParenthesizePropertyName(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Methods collection to load data into the chart. Methods are accessible in the code window only.")]
    [Category("Hierarchy_Data")]
    public HierarchyData hpcData
    {
      get
      {
        return this.hcData;
      }
    }
    #endregion

    #region HierarchyTools hpcTools
    [Category("Hierarchy_Tools")]
    [DefaultValue(null)]
    [ParenthesizePropertyName(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Property collection and methods for the chart, for exporting and individual node-customization. Methods are accessible in the code window only.")]
    public HierarchyTools hpcTools
    {
      get
      {
        return this.hcTools;
      }
    }
    #endregion


    #region TreeView hpDataTree
    [Category("Hierarchy_Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [ParenthesizePropertyName(true)]
    [DefaultValue(null)]
    [Description("TreeView control or object that contains data items (nodes) together with text, title, tooltip, imageindex, navigateurl etc. Each line of text (the first one being the node-title) should be separated by \n in the tree-node's text property.")]
    public TreeView hpDataTree
    {
      get
      {
        return engine.treeView;
      }
      // A null value installs an empty TreeView. The given tree is converted only when no nodes
      // are loaded yet. Otherwise it is ignored and only metaExpand is restored from session, so
      // postbacks keep the tree rebuilt from session.
      set
      {
        if (value == null)
        {
          engine.treeView = new TreeView();
          return;
        }

        if (engine.CurrentNodes == null)
        {
          engine.treeView = value;
          hsWebTreeToLite(engine.treeView.Nodes, ref sessionTree);
          Session_Set("LITE_META_EXPAND", engine.metaExpand);
          return;
        }
        engine.metaExpand = int.Parse(Session_Get("LITE_META_EXPAND").ToString());
      }
    }
    #endregion

    #region string hpDataXml
    [Category("Hierarchy_Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [ParenthesizePropertyName(true)]
    [DefaultValue("")]
    [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Description("XML content that contains data items (nodes) together with text, title, tooltip, imageindex etc. Each line of text (the first one being the node-title) should be separated by \n in the tree-node's text property.")]
    public string hpDataXml
    {
      get
      {
        // When a source tree exists, the getter regenerates the XML from it instead of returning
        // the stored text.
        if (engine.SourceTree != null)
        {
          engine.DataXmlContent = hcData.ExportXml(engine.SourceTree);
        }
        return engine.DataXmlContent;
      }
      set
      {

        // The XML text is kept only when the loader reports no error message.
        string msg = hcData.LoadFromXmlContent(value);
        if (msg.Length == 0)
          engine.DataXmlContent = value;
      }
    }
    #endregion

    #region TreeNodeCollection hpDataNodeCollection
    [Category("Hierarchy_Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [ParenthesizePropertyName(true)]
    [DefaultValue(null)]
    [Description("The tree-node collection that contains data items (nodes) together with text, title, tooltip, imageindex, navigateurl etc. Each line of text (the first one being the node-title) should be separated by \n in the tree-node's text property.")]
    public TreeNodeCollection hpDataNodeCollection
    {
      get
      {
        // The getter creates an empty TreeView when none exists, so callers can add nodes to the
        // returned collection directly.
        if (engine.treeView == null)
          engine.treeView = new TreeView();

        return engine.treeView.Nodes;
      }
      set
      {
        // A null value is ignored here, whereas hpDataTree replaces the tree with an empty one.
        if (value == null)
          return;

        hsWebTreeToLite(value, ref sessionTree);
      }
    }

    /// <summary>
    /// Converts ASP.NET tree nodes into engine.CurrentNodes (the WinForms nodes the engine draws)
    /// and, in parallel, into a fresh session tree under an empty root entry. Nodes whose Expanded
    /// is null count as expanded. ClearHierarchies runs at the end, after the new nodes are in
    /// place.
    /// </summary>
    private void hsWebTreeToLite(TreeNodeCollection webNodes, ref TreeLevel<NodeInfo> root)
    {
      if (engine.CurrentNodes != null)
      {
        engine.CurrentNodes.Clear();
      }
      // TreeNodeCollection has no public constructor, so a throwaway TreeView supplies an empty
      // one.
      engine.CurrentNodes = new System.Windows.Forms.TreeView().Nodes;
      root = new TreeLevel<NodeInfo>(new NodeInfo(), null);
      // Generated names restart at GuiD0 for every conversion.
      nextNodeId = 0;
      foreach (TreeNode tn in webNodes)
      {
        System.Windows.Forms.TreeNode toAdd = hsWebTreeToLite(tn, root);
        if (tn.Expanded == null || (bool)tn.Expanded)
          toAdd.Expand();
        else
          toAdd.Collapse();

        engine.CurrentNodes.Add(toAdd);
      }

      engine.ClearHierarchies();
    }

    /// <summary>
    /// Copies one web node and its subtree: Value becomes Name, DataItem becomes Tag, and
    /// NavigateUrl is kept in StateImageKey, which the Navigate drill-down mode later uses as the
    /// click target.
    /// </summary>
    private System.Windows.Forms.TreeNode hsWebTreeToLite(TreeNode child, TreeLevel<NodeInfo> parent)
    {
      System.Windows.Forms.TreeNode retTreeNode = new System.Windows.Forms.TreeNode(child.Text);

      #region formatting data properties

      // "<bDR/>" in a value stands for a line break; getHtmlStr writes the same marker for
      // newlines in node text.
      retTreeNode.Name = child.Value.Trim().Replace("<bDR/>", "\n");

      // Empty names and the reserved "HT_TOP_NODE" get generated names, because postbacks find
      // nodes by name.
      if ((retTreeNode.Name.Length == 0) || (retTreeNode.Name == "HT_TOP_NODE"))
        retTreeNode.Name = "GuiD" + (nextNodeId++);

      retTreeNode.Tag = child.DataItem;

      retTreeNode.StateImageKey = child.NavigateUrl;

      retTreeNode.ToolTipText = child.ToolTip;

      if (child.Expanded == null || (bool)child.Expanded)
        retTreeNode.Expand();
      else
        retTreeNode.Collapse();

      #endregion


      // The index returned by Add selects the matching child entry, so the session tree descends
      // in step with the WinForms tree.
      int index = parent.Add(new NodeInfo(retTreeNode.Name,
                                       retTreeNode.Text,
                                       retTreeNode.ToolTipText,
                                       retTreeNode.Tag == null ? string.Empty : retTreeNode.Tag.ToString(), retTreeNode.ImageIndex, retTreeNode.StateImageKey, retTreeNode.IsExpanded
                                      ));

      foreach (TreeNode tn in child.ChildNodes)
      {
        retTreeNode.Nodes.Add(hsWebTreeToLite(tn, parent.GetChild(index)));
        // The parent's expand state is reapplied after each child is added.
        if (child.Expanded == null || (bool)child.Expanded)
          retTreeNode.Expand();
        else
          retTreeNode.Collapse();
      }
      return retTreeNode;
    }

    /// <summary>
    /// Builds session-tree entries from WinForms nodes; RenderContents uses it when the data
    /// arrived without the web-tree conversion. A null collection adds nothing.
    /// </summary>
    private void hsTreeToLite(System.Windows.Forms.TreeNodeCollection nodes, TreeLevel<NodeInfo> parent)
    {
      if (nodes == null)
      {
        return;
      }

      foreach (System.Windows.Forms.TreeNode child in nodes)
      {
        int index = parent.Add(new NodeInfo(child.Name, child.Text, child.ToolTipText, child.Tag == null ? string.Empty : child.Tag.ToString(),
                                                  child.ImageIndex, child.StateImageKey, child.IsExpanded));

        if (child.Nodes.Count > 0)
        {
          hsTreeToLite(child.Nodes, parent.GetChild(index));
        }
      }
    }

    /// <summary>
    /// Rebuilds WinForms nodes from the session tree and updates its expand flags. expandState true
    /// expands everything and false collapses everything, and both are passed down to every
    /// descendant. null keeps each stored state, except on the node named by postBackValue: a
    /// collapse-invoke toggles it, and ExpandAll expands it together with its whole subtree.
    /// </summary>
    private void hsLiteToTree(TreeLevel<NodeInfo> level, System.Windows.Forms.TreeNodeCollection targetNodes, bool? expandState)
    {
      for (int idx = 0; idx < level.Children.Count; idx++)
      {
        bool? childState = expandState;
        TreeLevel<NodeInfo> item = level.Children[idx];
        NodeInfo info = item.Value;
        System.Windows.Forms.TreeNode newTN = new System.Windows.Forms.TreeNode(info.Text);
        newTN.Name = info.Name;
        newTN.ToolTipText = info.ToolTip;
        newTN.Tag = info.Tag;
        newTN.ImageIndex = info.ImageIndex;
        newTN.StateImageKey = info.StateImageKey;

        if (expandState == true)
        {
          newTN.Expand();
          item.Value.Expanded = true;
        }
        else if (expandState == false)
        {
          newTN.Collapse();
          item.Value.Expanded = false;
          // While collapsing everything for an expand-invoke, remember the target entry so
          // RaisePostBackEvent can mark its ancestors expanded.
          if (postBackArgument == "jsTreeViewExpandInvoke" && info.Name == postBackValue)
          {
            clickedLevel = item;
          }
        }
        else if (info.Name == postBackValue)
        {
          if (postBackArgument == "jsTreeViewCollapseInvoke")
          {
            if (item.Value.Expanded)
              newTN.Collapse();
            else
              newTN.Expand();
            item.Value.Expanded = !item.Value.Expanded;
          }
          else if (postBackArgument == "ExpandAll")
          {
            newTN.Expand();
            // childState true makes the recursive call expand every descendant of this node.
            childState = true;
            item.Value.Expanded = true;
          }
        }
        else if (item.Value.Expanded)
        {
          newTN.Expand();
        }
        else
        {
          newTN.Collapse();
        }

        targetNodes.Add(newTN);
        hsLiteToTree(item, newTN.Nodes, childState);
      }
    }
    #endregion

    #region string hpAltText
    [Category("Hierarchy_Appearance")]
    [DefaultValue("Hierarchy Chart")]
    [Localizable(true)]
    [ParenthesizePropertyName(true)]
    [Description("Alternate text.")]
    [ChartProperty(true)]
    public string hpAltText
    {
      get
      {
        return this.hcAppearance.Text;
      }
      set
      {
        hcAppearance.Text = value;
      }
    }
    #endregion

    #region Color hpBackColor
    [Category("Hierarchy_Appearance")]
    [ParenthesizePropertyName(true)]
    [Description("Background color of the control.")]
    [Localizable(true)]
    public Color hpBackColor
    {
      get
      {
        return m_backcolor;
      }
      set
      {
        // Takes effect only when CreateChildControls next runs.
        m_backcolor = value;
      }
    }
    #endregion

    #region DrillDownModeType hpDrillDownMode
    [Category("Hierarchy_DrillDown")]
    [ParenthesizePropertyName(true)]
    [DefaultValue("Inactive")]
    [Localizable(true)]
    [Description("Action to happen on node-click.")]
    public DrillDownModeType hpDrillDownMode
    {
      get
      {
        return this.hcAppearance.Mode;
      }
      set
      {
        hcAppearance.Mode = value;
      }
    }
    #endregion

    #region string hpDrillDownURL
    [Category("Hierarchy_DrillDown")]
    [ParenthesizePropertyName(true)]
    [DefaultValue("")]
    [Localizable(true)]
    [Description("Base URL to navigate on node-click.")]
    public string hpDrillDownURL
    {
      get
      {
        return this.hcAppearance.URL;
      }
      set
      {
        hcAppearance.URL = value;
        if (!hcAppearance.URL.EndsWith(".aspx"))
        {
          if (hcAppearance.URL.Contains("http://") || (hcAppearance.URL.Contains("https://") && !hcAppearance.URL.EndsWith("/")))
          {
            hcAppearance.URL += "/";
            return;
          }
          hcAppearance.URL += "default.aspx";
        }
      }
    }

    #endregion

    #region string hpDrillDownTarget
    [Category("Hierarchy_DrillDown")]
    [ParenthesizePropertyName(true)]
    [DefaultValue("")]
    [Localizable(true)]
    [Description("Target of navigate URL on node-click.")]
    public string hpDrillDownTarget
    {
      get
      {
        return this.hcAppearance.Target;
      }
      set
      {
        hcAppearance.Target = value;
      }
    }
    #endregion

    #region bool hpRefreshNeeded
    [Category("Hierarchy_DrillDown")]
    [ParenthesizePropertyName(true)]
    [DefaultValue("")]
    [Localizable(true)]
    [Description("Whether to reload data of the chart on a drill-down (node-click).")]
    public bool hpRefreshNeeded
    {
      get
      {
        return hcRefreshNeeded;
      }
      set
      {
        // When true, every render raises heHierarchyData again and the cached HTML is never
        // reused.
        hcRefreshNeeded = value;
      }
    }
    #endregion

    #region bool hpShowToolTipNode
    [Category("Hierarchy_ToolTip")]
    [ParenthesizePropertyName(true)]
    [Description("Show node-picture tooltip (rich tooltip).")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
    public bool hpShowToolTipNode
    {
      get { return engine.ShowNodeToolTip; }
      set { engine.ShowNodeToolTip = value; }
    }
    #endregion

    #region bool hpShowContextMenu
    [Category("Hierarchy_Appearance")]
    [ParenthesizePropertyName(true)]
    [Description("Whether the context menu should be displayed or not, in the bottom of the chart.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
    public bool hpShowContextMenu
    {
      get { return engine.showContextMenu; }
      set { engine.showContextMenu = value; }
    }
    #endregion

    [Category("Hierarchy_Photo")]
    [ParenthesizePropertyName(true)]
    [Description("Whether normal tooltip should be shown or not.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
    public bool hpShowToolTip
    {
      get { return engine.ShowNormalToolTip; }
      set { engine.ShowNormalToolTip = value; }
    }

    #region bool hpShowTitleBar
    [Category("Hierarchy_Appearance")]
    [ParenthesizePropertyName(true)]
    [Description("Show title bar.")]
    [DefaultValue(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool hpShowTitleBar
    {
      get
      {
        return imgTitleBarVisible;
      }
      set
      {
        imgTitleBarVisible = value;
      }
    }
    #endregion

    #region string hpTitleText
    [Category("Hierarchy_Appearance")]
    [DefaultValue("Hierarchy Chart")]
    [Localizable(true)]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [Description("Title text for the chart.")]
    public string hpTitleText
    {
      get
      {
        return this.imgTitleText;
      }
      set
      {
        imgTitleText = value;
      }
    }
    #endregion

    #region string hpTitleHtml
    [Category("Hierarchy_Appearance")]
    [DefaultValue("Hierarchy Chart")]
    [Localizable(true)]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [Description("Custom html for the chart title, in case hpTitleText is not specified.")]
    public string hpTitleHtml
    {
      get
      {
        return this.imgTitleHtml;
      }
      set
      {
        imgTitleHtml = value;
      }
    }
    #endregion

    #region string hpLoadingHtml
    [Category("Hierarchy_Appearance")]
    [DefaultValue("Loading...")]
    [Localizable(true)]
    [ParenthesizePropertyName(true)]
    [Description("Html or text to display while chart is loading from the server.")]
    [ChartProperty(true)]
    public string hpLoadingHtml
    {
      get
      {
        return this.imgLoadingHtml;
      }
      set
      {
        imgLoadingHtml = value;
      }
    }
    #endregion

    #region int hpTitleHeight
    [Category("Hierarchy_Appearance")]
    [DefaultValue(25)]
    [Localizable(true)]
    [ParenthesizePropertyName(true)]
    [Description("Height for title of the chart.")]
    [ChartProperty(true)]
    public int hpTitleHeight
    {
      get
      {
        return this.imgTitleHeight;
      }
      set
      {
        imgTitleHeight = value;
      }
    }
    #endregion

    #region bool hpZoomVisible
    [Category("Hierarchy_Appearance")]
    [DefaultValue(true)]
    [Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [Description("Whether to show chart-zoom control button on right-bottom of the chart.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool hpZoomVisible
    {
      get
      {
        return engine.zoomVisible;
      }
      set
      {
        engine.zoomVisible = value;
      }
    }
    #endregion

    #region bool hpZoomByMouse
    [Category("Hierarchy_Appearance")]
    [DefaultValue(true)]
    [Editor(typeof(BooleanEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [Description("Whether to zoom-in and zoom-out the chart on mouse wheel movement.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool hpZoomByMouse
    {
      get
      {
        return engine.zoomByMouse;
      }
      set
      {
        engine.zoomByMouse = value;
      }
    }
    #endregion

    #region int hpZoomMaximum
    [Category("Hierarchy_Appearance")]
    [DefaultValue(300)]
    [DisplayName("hpZoomMaximum[100-500]")]
    [Editor(typeof(IntegerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [IntRange(100, 500)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Description("Maximum extent upto which chart can be zoomed, either using zoom control or using mouse-wheel, on a scale of 100-500.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int hpZoomMaximum
    {
      get
      {
        return engine.zoomMaximum;
      }
      set
      {
        // Values outside 100-500 are rejected by EnsureRange and the old maximum stays.
        if (ChartEngine.EnsureRange("hpZoomMaximum", value, 100, 500))
        {
          engine.zoomMaximum = value;
        }
        else
        {
          return;
        }
      }
    }
    #endregion

    #region int hpZoomValue
    [Category("Hierarchy_Appearance")]
    [DefaultValue(100)]
    [DisplayName("hpZoomValue")]
    [Editor(typeof(IntegerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ChartProperty(true)]
    [ParenthesizePropertyName(true)]
    [IntRange(100, 500)]
    [Description("Current zoom of the chart.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int hpZoomValue
    {
      get
      {
        return engine.zoomValue;
      }
      set
      {
        // Accepted only between 100 and the current maximum; 150 sets zoomFactor to 1.5, which
        // scales the exported image.
        if (ChartEngine.EnsureRange("hpZoomValue", value, 100, this.engine.zoomMaximum) == false)
        {
          return;
        }
        else
        {
          engine.zoomValue = value;
          zoomFactor = (float)value / 100;
        }
      }
    }
    #endregion


    #region void OnPreRender(EventArgs e)
    /// <summary>
    /// Handles the image side of the exchange. Page requests register the client script include.
    /// Image requests with hchartdemo "initial" or "refresh" stream the JPEG stored under hchart_id
    /// and set imageServed, so Render adds no markup.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
      ClientScriptManager cs = Page.ClientScript;
      Type cstype = this.GetType();

      string imageRequest = this.Page.Request.QueryString["hchartdemo"];

      if (imageRequest != "initial")
      {
        // "refresh" requests skip the include as well.
        if (imageRequest != "refresh" && cs.IsClientScriptBlockRegistered("GlBoxZoomHierarchyClientCallbackRoutine") == false)
          cs.RegisterClientScriptInclude(cstype, "GlBoxZoomHierarchyClientCallbackRoutine", cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.js"));
      }

      base.OnPreRender(e);

      try
      {
        // On a design surface, the chart is exported at the plain control size and written
        // straight into the response as a JPEG.
        if ((this.Site != null) && this.Site.DesignMode)
        {
          Bitmap designImage;

          Page.Response.ContentType = "image/jpeg";

          engine.ExportImage((int)Width.Value, (int)Height.Value, out designImage);

          NodeDataList = engine.NodeTable;

          designImage.Save(this.Page.Response.OutputStream, ImageFormat.Jpeg);
        }
        else
        {
          chartImageId = this.Page.Request.QueryString["hchart_id"];

          if (imageRequest == "initial" || imageRequest == "refresh")
          {
            Page.Response.ContentType = "image/jpeg";
            MemoryStream ms = Session_GetRaw(chartImageId) as MemoryStream;

            if (ms != null)
            {
              // The image may be cached privately for one day, and its session entry is removed
              // after being served once.
              Page.Response.Cache.SetCacheability(HttpCacheability.Private);
              Page.Response.Cache.SetExpires(System.DateTime.Now.AddDays(1));
              Page.Response.Cache.SetMaxAge(System.TimeSpan.FromDays(1));
              Page.Response.Cache.SetNoServerCaching();
              ms.WriteTo(this.Page.Response.OutputStream);
              Session_Remove(chartImageId);
            }
            else
            {
              // When the entry is gone, as happens when cached HTML points at an image already
              // served, a 304 with no body tells the browser to use its cached copy.
              Page.Response.ClearContent();
              Page.Response.StatusCode = 304;
              Page.Response.SuppressContent = true;
            }
            imageServed = true;
          }
        }
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region protected override void Render(HtmlTextWriter writer)
    protected override void Render(HtmlTextWriter writer)
    {
      // Image requests have already written their whole response.
      if (imageServed)
      {
        return;
      }
      this.EnsureChildControls();
      base.Render(writer);
    }
    #endregion

    #region protected override void RenderContents(HtmlTextWriter writer)
    /// <summary>
    /// Produces the chart markup. It redraws when a redraw or refresh is needed or no cached HTML
    /// exists; otherwise it writes the HTML cached in session. A redraw raises heHierarchyData when
    /// nodes are missing or refresh is requested, then the draw event, then exports the image and
    /// builds the HTML. Afterwards it stores the tree, metaExpand, HTML and menu options in session
    /// when postback-driven features are enabled.
    /// </summary>
    protected override void RenderContents(HtmlTextWriter writer)
    {
      try
      {
        if (imageServed)
          return;
        // On a design surface it writes a message block when the usage-mode and license condition
        // holds; otherwise it clears the child controls.
        if ((this.Site != null) && this.Site.DesignMode)
        {
          string licenseMessage;
          if (!LicenseManager.UsageMode.Equals(LicenseUsageMode.Designtime) || ChartEngine.ValidateLicense(out licenseMessage))
          {
            writer.Write("<div title=\"Error\">\r\n" +
                  "<font face=\"Verdana\" color=\"red\" size=\"2\">" + "There's an error with the Hierarchy web control named '" +
                  this.ID + "'.</font> <font face=\"Verdana\" size=\"2\">" +
                  "<br/>Error: " +
                  this.hcAppearance.Text +
                  "</font></div>");

            writer.Write("</td></tr></table>");
            return;
          }
          this.Controls.Clear();
          return;
        }

        string snippet;
        if (hcRedrawNeeded || hcRefreshNeeded || Session_Get("LITE_EXPANDED_NODES") == null)
        {
          if (hcLicense == null)
          {
            writer.Write("License not found or invalid!");
            return;
          }

          if (engine.CurrentNodes == null || hcRefreshNeeded)
          {
            if (heHierarchyData != null)
            {
              // sessionTree is cleared so the handler's data defines it, either through
              // hsWebTreeToLite or later through hsTreeToLite.
              sessionTree = null;
              heHierarchyData(this, null);

              // Node images are kept in session as "news" so onHeHierarchyDraw can restore them on
              // postbacks that do not reload data.
              if (engine.m_NodeImages != null)
                Session_Set("news", engine.m_NodeImages);
            }
            else
            {
              writer.Write("Hierarchy has no data to display!");
              return;
            }
          }

          if (heHierarchyDraw != null)
          {
            onHeHierarchyDraw();
          }

          // Each draw gets a fresh id, so its image URL differs from the URLs of earlier draws.
          chartImageId = this.UniqueID + DateTime.Now.ToString("yyyyMMMMddHH.mmssfff");
          string strError = drawChartImages(chartImageId);

          if (strError.Length != 0)
          {
            if (ChartEngine.ShowErrorsInPage)
            {
              writer.Write(strError);
            }
            else
            {
              if (chartImage == null)
              {
                writer.Write("No chart to display!");
              }
            }
            // After a failed draw, the cached session state is dropped so the next request starts
            // with a reload.
            clearSession();
            return;
          }

          getHtmlStr(out snippet, chartImageId);
        }
        else
        {
          snippet = Session_Get("LITE_EXPANDED_NODES").ToString();
        }
        writer.Write(snippet);
        writeInlineExtraContent(ref writer);
        writer.Write(string.Format("<!--Copyright(c) Evdanix Software (F) LTD {0}-->", ChartEngine.CopyrightYear()));

        // Only these features post back and need the tree in session; without any of them nothing
        // is cached, and each render redraws.
        if (engine.showNodeLinks || engine.printChartPopup || (hcAppearance.Mode == DrillDownModeType.PostBack) || engine.showContextMenu)
        {
          // Data loaded without hsWebTreeToLite leaves sessionTree null, so it is built here from
          // engine.CurrentNodes.
          if (sessionTree == null)
          {
            sessionTree = new TreeLevel<NodeInfo>(new NodeInfo(), null);
            hsTreeToLite(engine.CurrentNodes, sessionTree);
          }
          Session_Set("LITE_META_EXPAND", engine.metaExpand);
          Session_Set("HCCCCC", sessionTree);
          Session_Set("LITE_EXPANDED_NODES", snippet);
          saveCtxMenuParams();
        }
      }
      catch (Exception ex)
      {
        writer.Write(ex.Message);
      }
    }

    /// <summary>
    /// Builds the chart HTML in this order: an optional title bar, a hidden loading box, a tooltip
    /// box, and a scrolling container whose image tag points at this page with hchartdemo=initial
    /// and the image id. One transparent overlay follows per drawn node, at its rectangle, carrying
    /// the click handler for the drill-down mode. Any exception becomes the returned text.
    /// </summary>
    private void getHtmlStr(out string value, string imageId)
    {
      try
      {
        // Encoded twice because the path sits inside a JavaScript string inside an HTML attribute.
        string scriptPath = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(this.Page.Request.Path));
        StringBuilder sb = new StringBuilder();
        sb.Append("<!--HierarchyWeb-->");
        if (imgTitleBarVisible)
        {
          sb.AppendFormat("<div style=\"top: 0px; left: 0px; background-color:; height: {0}px; \"><table style=\"width:100%;background-color:transparent\" cellpadding='0' cellspacing='0' border='0'>", imgTitleHeight, Width);
          if (imgTitleHtml.Length == 0)
          {
            sb.AppendFormat("<tr><td colspan='5'><table style=\"height:{0}px\" cellpadding='0' cellspacing='0' border='0'><tr><td class='headr' style=\"height: {0}px;\">&nbsp;&nbsp;{1}</td>", imgTitleHeight, imgTitleText);
          }
          else
          {
            sb.Append(imgTitleHtml);
          }
          sb.Append("</tr></table></td></tr></table></div>");
        }
        else
        {
          // With no title bar, the title height becomes zero so the container and loading box use
          // the full control height; this changes the field for later renders too.
          imgTitleHeight = 0;
        }
        // The loading box is placed near the center: an 800x600 control puts it at top 300, left
        // 385.
        sb.AppendFormat(string.Format("<div class='wait' id='_0' style=\"display: none; top: {0}px; left: {1}px; width: {3}px; height: {4}px; \">{2}</div>", (this.Height.Value / 2), ((this.Width.Value - 30) / 2), imgLoadingHtml, this.Width.Value, (this.Height.Value - imgTitleHeight)), new object[0]);

        if (engine.ShowNodeToolTip)
        {
          // The tooltip box passes the page path and image id to the client, which can then
          // request the node-picture strip stored under the ".ntd" key.
          sb.AppendFormat("<div class=\"tooltip1\" id='iToolTip1' onmouseover='jsMouseOverEventTooltip(\"{0}\", \"{1}\", \"{2}\")' onmouseout='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"hidden\";' style=\"width: 200px; height:200px; visibility: hidden;\" ></div>", this.UniqueID, scriptPath, imageId, hcAppearance.Text);
        }
        else
        {
          sb.AppendFormat("<div class=\"tooltip1\" id='iToolTip1' onmouseover='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"visible\";' onmouseout='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"hidden\";' style=\"width: 200px; visibility: hidden;\" ></div>", this.UniqueID, this.Page.Request.Path, imageId, hcAppearance.Text);
        }

        sb.AppendFormat("<div style=\"padding:0\"> <div id=\"{0}\" class=\"hcChart\" onscroll=\"javascript:hsClientScrollEvent(this.id)\" style=\"position: relative; overflow: auto; padding:0; border-width:0; height: {1}px\"><img src=\"{2}?hchartdemo=initial&amp;hchart_id={3}\" alt=\"{4}\" />", this.UniqueID, this.Height.Value - imgTitleHeight, HttpUtility.HtmlAttributeEncode(this.Page.Request.Path), imageId, hcAppearance.Text);

        int ctr = 0;

        // NavigateNode falls back to "default.aspx" when no drill-down URL was set.
        if (hcAppearance.URL.Length == 0)
          hcAppearance.URL = "default.aspx";

        // ctr counts nodes from 1, so ctr - 1 is the node's slot in the tooltip strip.
        foreach (DrawnNode node in NodeDataList.Values)
        {
          ++ctr;

          Rectangle nodeRect = node.Rect;
          // name is HTML-encoded for data attributes; scriptName is also JavaScript-encoded
          // because it lands inside a quoted script string in onClick.
          string name = HttpUtility.HtmlAttributeEncode(node.Node.Name), scriptName = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.Name));
          sb.AppendFormat("<div class='Floater' style='z-index: 1' data-name='{0}'", name);
          if (hcAppearance.Mode == DrillDownModeType.PostBack)
          {
            sb.AppendFormat(" onClick=\"javascript:jsNodeClick('{0}');\"", scriptName);
          }
          else if (hcAppearance.Mode == DrillDownModeType.Navigate)
          {
            // Navigate goes to the node's StateImageKey, which holds the web node's NavigateUrl
            // after conversion.
            sb.AppendFormat(" onClick=\"location.href='{0}'\"", HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.StateImageKey)));
          }
          else if (hcAppearance.Mode == DrillDownModeType.NavigateNode)
          {
            // NavigateNode appends the node name as the query string, for example
            // "default.aspx?GuiD3".
            sb.AppendFormat(" onClick=\"location.href='{0}?{1}';\"", hcAppearance.URL, scriptName);
          }
          else if (hcAppearance.Mode == DrillDownModeType.JavaScript)
          {
            sb.AppendFormat(" onClick=\"jsNodeClick('{0}');\"", scriptName);
          }
          else
          {
            sb.Append(" onClick=\"javascript:return;\"");
          }

          if (engine.ShowNodeToolTip || engine.useCssShapes)
          {
            string editedShape = string.Empty;
            string pos = string.Empty;
            if (engine.useCssShapes)
            {
              BorderShapeType borderShape;
              // The border shape is picked by node level, falling back to the first entry for
              // levels beyond the list.
              if (node.Node.Level < engine.borderShapeTypeList.Count)
              {
                borderShape = engine.borderShapeTypeList[node.Node.Level];
              }
              else
              {
                borderShape = engine.borderShapeTypeList[0];
              }
              editedShape = string.Format("width:{2}px;height:{3}px;-moz-opacity:inherit; filter:progid:dximagetransform.microsoft.alpha(enabled=1,opacity=100, FinishOpacity=100,style=0);-moz-transform: matrix(1,0,0,1,0,0);-o-transform: matrix(1,0,0,1,0,0);-webkit-transform: matrix(1,0,0,1,0,0);-ms-transform: matrix(1,0,0,1,0,0);", nodeRect.Left, nodeRect.Top + imgTitleHeight, nodeRect.Width, nodeRect.Height, borderShape == BorderShapeType.Circle ? 0 : 1, (engine.balanceFactor == BalanceFactorType.NoReflection) ? 0 : (int)((engine.balanceFactorTilt) * nodeRect.Width), (engine.balanceFactor == BalanceFactorType.NoReflection) ? 0 : 2 * (int)((engine.balanceFactorTilt) * nodeRect.Height - ((nodeRect.Width / 8d) * engine.balanceFactorScale)), (engine.balanceFactor == BalanceFactorType.NoReflection) ? 0f : (engine.balanceFactorScale * -100f));
              pos = "left: 50%;top:50%; margin-left: -22px; margin-top: -22px;";
            }

            if (engine.ShowNodeToolTip)
            {
              editedShape += string.Format("jsMouseOverEventNodeToolTip(this, 'iToolTip1', {0}, '{1}', '{2}', 0);", ctr - 1, scriptPath, imageId);
              pos += "onmouseout_ToolTipShow('iToolTip1');";
            }
            sb.AppendFormat(" data-shape=\"{0}\" data-pos=\"{1}\"", editedShape, pos);
          }

          sb.AppendFormat("><div class='Node' onMouseOver=\"return jsMouseOverEvent('{0}', '{6}');\" onMouseMove=\"return jsMouseMoveEvent('{0}', '{6}');\" onMouseOut=\"return jsMouseOutEvent('{0}', '{6}');\" title='{1}'  style=\"left: {2}px; top: {3}px; width: {4}px; height: {5}px; border-width:0px; position: relative\" ></div></div>",
                          HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.Text.Replace("\n", "<bDR/>"))),
                          HttpUtility.HtmlAttributeEncode(!engine.ShowNormalToolTip ? string.Empty : node.Node.ToolTipText.Length == 0 ? node.Node.Text.Replace("\n", "<bDR/>") : node.Node.ToolTipText),
                          nodeRect.Left,
                          nodeRect.Top,
                          nodeRect.Width,
                          nodeRect.Height,
                          hcAppearance.Target);

          if (engine.showNodeLinks || engine.printChartPopup)
          {
            Rectangle titleRect, textRect;
            // GetNodeWithTitle returns the node area and splits out the title and text rectangles
            // used by the link and popup overlays.
            nodeRect = engine.GetNodeWithTitle(nodeRect, nodeSpacing, out titleRect, out textRect);
            if (engine.showNodeLinks)
            {
              sb.AppendFormat("<div class=\"toplink\" title=\"chart node := {0}\"  style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-color: transparent; border-style: none; border-width: 1px; padding: 0px; z-index: 100%;\"><a href=\"@URL@#{0}\"></a></div>\r\n", name, nodeRect.Left, nodeRect.Top, nodeRect.Width, nodeRect.Height);
            }
            if (engine.printChartPopup)
            {
              sb.AppendFormat("<div class=\"Floater1\" style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-image: url(@URL@?<%=this.currImgDefault.s%>=chr); border-style: none; border-width: 1px; padding: 0px; z-index: 100%;\"><table class=\"pop\"><tr><td></td></tr></table></div>\r\n", node.Node.Name, textRect.Left, textRect.Top, textRect.Width, textRect.Height);

              sb.AppendFormat("<div class=\"Floater2\" style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-image: url(@URL@?<%=this.currImgDefault.e%>=chr); border-style: none; border-width: 0px; padding: 0px; z-index: 100%;\"><table class=\"pop\"><tr><td></td></tr></table></div>\r\n", node.Node.Name, titleRect.Left, titleRect.Top, titleRect.Width, titleRect.Height);
            }
          }
        }
        sb.Append(@"</div></div>");
        if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && DateTime.Now > new DateTime(2012, 12, 12))
        {
          sb.Append("<script type='text/javascript'>");
          sb.AppendFormat("try{{ var hsLicenseHost = '{0}'; }} catch(e) {{}}</script>", this.Page.Request.Url.Host);
        }
        value = sb.ToString();
      }
      catch (Exception ex)
      {
        value = ex.Message;
      }
    }

    /// <summary>
    /// Writes, after the chart HTML, the script variables, stylesheet and script includes the
    /// client side needs, reflecting the current menu, zoom and transparency state.
    /// </summary>
    private void writeInlineExtraContent(ref HtmlTextWriter writer)
    {
      ClientScriptManager cs = Page.ClientScript;
      Type cstype = this.GetType();
      writer.Write(string.Format("<script type=\"text/javascript\">var GlBoxZoomHierarchyVars={{width:'{0}'}};</script>", Width));
      writer.Write("<link href=" + cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.StyleSheet.css") + " rel='stylesheet' type='text/css' />");

      if (engine.showContextMenu)
      {
        writer.Write(string.Concat(new string[] {
          "<script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenu.js"),
          "></script><script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenuS.js"),
          "></script>" }));

        // Each two-placeholder option is written as flagOn plus flagSet when set and empty when
        // unset, so an active expand-all gives expandAll:'11'. trackBranch, toolTipNode and the
        // transparency entries use one character. The format's doubled braces produce literal
        // braces.
        string flagOn = "1";
        string flagSet = "1";
        string menuFormat = string.Concat(
          "<script type=\"text/javascript\">var hcClientCallbackMenuUrl='",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenuS.js"),
          "';var hcMenuFlags={{expandAll:'{0}{1}',collapseAll:'{2}{3}',directDraw:'{4}{5}',flexiDraw:'{6}{7}',flexiExtended:'{8}{9}',trackBranch:'{10}',connectorAuto:'{11}{12}',connectorDirect:'{13}{14}',connectorHook:'{15}{16}',toolTipNode:'{17}',transparentSafe:'{18}',transparent:'{19}'}};</script>");
        object[] flags = new object[20];
        flags[0] = expandAll ? flagOn : string.Empty;
        flags[1] = expandAll ? flagSet : string.Empty;
        flags[2] = collapseAll ? flagOn : string.Empty;
        flags[3] = collapseAll ? flagSet : string.Empty;
        flags[4] = engine.LayoutMode == ChartLayoutType.DirectDraw ? flagOn : string.Empty;
        flags[5] = engine.LayoutMode == ChartLayoutType.DirectDraw ? flagSet : string.Empty;
        flags[6] = engine.LayoutMode == ChartLayoutType.FlexiDraw ? flagOn : string.Empty;
        flags[7] = engine.LayoutMode == ChartLayoutType.FlexiDraw ? flagSet : string.Empty;
        flags[8] = engine.LayoutMode == ChartLayoutType.FlexiExtended ? flagOn : string.Empty;
        flags[9] = engine.LayoutMode == ChartLayoutType.FlexiExtended ? flagSet : string.Empty;
        flags[10] = engine.trackBranchExpanding ? flagSet : string.Empty;
        flags[11] = engine.ConnectorType == ConnectorLineType.Branch ? flagOn : string.Empty;
        flags[12] = engine.ConnectorType == ConnectorLineType.Branch ? flagSet : string.Empty;
        flags[13] = engine.ConnectorType == ConnectorLineType.Direct ? flagOn : string.Empty;
        flags[14] = engine.ConnectorType == ConnectorLineType.Direct ? flagSet : string.Empty;
        flags[15] = engine.ConnectorType == ConnectorLineType.Hook ? flagOn : string.Empty;
        flags[16] = engine.ConnectorType == ConnectorLineType.Hook ? flagSet : string.Empty;
        flags[17] = engine.ShowNodeToolTip ? flagSet : string.Empty;
        flags[18] = engine.isTransparentSafe ? flagSet : string.Empty;
        flags[19] = engine.isTransparent ? flagSet : string.Empty;
        writer.Write(string.Format(menuFormat, flags));
      }

      if (engine.zoomVisible || engine.zoomByMouse)
      {
        writer.Write("<script type=\"text/javascript\" src=" + cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WMouseRollClientScript_.mousewheel.js") + "></script>");
        writer.Write(string.Concat(new string[] {
          "<script type=\"text/javascript\">",
          string.Format("var hcClientMouseRollVars={{zoomVisible:{0},zoomByMouse:{1},zoomMaximum:{2},zoomValue:{3}}};", engine.zoomVisible ? 1 : 0, engine.zoomByMouse ? 1 : 0, engine.zoomMaximum, zoomFactor * 100f),
          "</script><script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WMouseRollClientScript_.mouseroll.js"),
          "></script>" }));
      }

      // Both flags start at 0 and are overridden by the script blocks that follow when the
      // matching mode is on.
      writer.Write("<script type='text/javascript'>var hcTransparentSafe=0; var hcTransparent=0;</script>");
      if (engine.isTransparentSafe)
      {
        writer.Write("<script type='text/javascript'>hcTransparentSafe=1;</script>");
      }
      if (engine.isTransparent)
      {
        writer.Write("<script type='text/javascript'>hcTransparent=1;</script>");
        if (engine.transparency != null)
        {
          if (engine.isTransparentSafe || engine.isTransparent)
          {
            writer.Write(string.Concat(new string[] {
              "<script type='text/javascript'>var hcTransparentArea={x:",
              engine.transparency.X.ToString(),
              ",y:",
              engine.transparency.Y.ToString(),
              ",w:",
              engine.transparency.Width.ToString(),
              ",h:",
              engine.transparency.Height.ToString(),
              ",ox:",
              engine.transparency.OffsetX.ToString(),
              ",oy:",
              engine.transparency.OffsetY.ToString(),
              "};</script>" }));
          }
        }
      }
    }
    #endregion


    #region public void RaisePostBackEvent(string eventArgument)
    /// <summary>
    /// Handles client commands. It applies the draw settings, restores menu options from session,
    /// reads the command and value from the form, and rebuilds engine.CurrentNodes from the session
    /// tree with the requested expand state. It then finds the affected node by name, runs the
    /// command and saves the menu options back. Any exception ends processing of the command.
    /// </summary>
    public void RaisePostBackEvent(string eventArgument)
    {
      try
      {
        onHeHierarchyDraw();
        // Defines the client variable isEventInvoked for scripts on the returned page.
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "isEventInvoked", "var isEventInvoked = true;", true);
        readCtxMenuParams();
        postBackArgument = this.Page.Request.Form["__EVENTARGUMENT"];
        postBackValue = this.Page.Request.Form["__SCRIPTCALLEVENTARGUMENT"];
        // A value containing "MarkParamChanges=" has the form
        // "value&background-image&background-color". The extra parts update the style, and the
        // first part becomes the value. FittoChart parses its own four-part value below instead.
        if (postBackValue.Contains("MarkParamChanges="))
        {
          if (postBackArgument != "FittoChart")
          {
            string[] p = postBackValue.Split('&');
            Style["background-image"] = p[1];
            Style["background-color"] = p[2];
            postBackValue = p[0];
          }
        }

        bool? expandState = null;
        // EnableTopNode and DisableTopNode expand or collapse the whole tree and set the matching
        // menu flag.
        if (postBackArgument == "EnableTopNode")
        {
          expandState = true;
          expandAll = true;
          collapseAll = false;
        }
        else if (postBackArgument == "DisableTopNode")
        {
          expandState = false;
          collapseAll = true;
          expandAll = false;
        }
        // Without a session tree, engine.CurrentNodes stays as it was; if that is null, the
        // command is dropped.
        sessionTree = Session_Get("HCCCCC") as TreeLevel<NodeInfo>;
        if (sessionTree != null)
        {
          engine.metaExpand = int.Parse(Session_Get("LITE_META_EXPAND").ToString());
          engine.CurrentNodes = new System.Windows.Forms.TreeView().Nodes;
          if (postBackArgument == "jsTreeViewExpandInvoke")
          {
            // The tree is rebuilt fully collapsed, then the clicked node's ancestors are expanded
            // in both the WinForms tree and the session tree, leaving the path to the node open.
            hsLiteToTree(sessionTree, engine.CurrentNodes, false);

            clickedTreeNode = engine.CurrentNodes.Find(postBackValue, true)[0];
            for (System.Windows.Forms.TreeNode tn = clickedTreeNode.Parent; tn != null; tn = tn.Parent)
            {
              tn.Handle.ToString();
              tn.Expand();
            }
            for (TreeLevel<NodeInfo> level = clickedLevel.Parent; level != null; level = level.Parent)
            {
              level.Value.Expanded = true;
            }
          }
          else
          {
            hsLiteToTree(sessionTree, engine.CurrentNodes, expandState);
          }
        }
        if (engine.CurrentNodes == null)
        {
          return;
        }
        if (postBackArgument == "jsNodeClick" || postBackArgument == "jsTreeViewCollapseInvoke" || postBackArgument == "ExpandAll")
        {
          // Find searches every level for a node whose Name equals the posted value.
          clickedTreeNode = engine.CurrentNodes.Find(postBackValue, true)[0];
        }

        switch (postBackArgument)
        {
          case "jsNodeClick":
            // A node click needs no redraw, so RenderContents can reuse the cached HTML.
            hcRedrawNeeded = false;
            if (heNodeClick != null && clickedTreeNode != null)
            {
              this.heNodeClick(this, new HierarchyEventArgs(clickedTreeNode));
            }
            break;
          case "jsTreeViewCollapseInvoke":
          case "ExpandAll":
          case "jsTreeViewExpandInvoke":
            if (heNodeExpandCollapse != null)
            {
              this.heNodeExpandCollapse(this, new HierarchyEventArgs(clickedTreeNode));
            }
            // Any expand or collapse command clears the all-expanded and all-collapsed menu flags.
            expandAll = false;
            collapseAll = false;
            break;
          case "DirectDrawLayout":
            engine.LayoutMode = ChartLayoutType.DirectDraw;
            break;
          case "FlexiDrawLayout":
            engine.LayoutMode = ChartLayoutType.FlexiDraw;
            break;
          case "FlexiExtendedLayout":
            engine.LayoutMode = ChartLayoutType.FlexiExtended;
            break;
          case "EdgeConnectorTreeMode":
            engine.trackBranchExpanding = !engine.trackBranchExpanding;
            break;
          case "ShowToolTipNode":
            engine.ShowNodeToolTip = !engine.ShowNodeToolTip;
            break;
          case "jsFormat":
            engine.isTransparentSafe = !engine.isTransparentSafe;
            hcRedrawNeeded = false;
            break;
          case "PrintChartPopup":
            engine.isTransparent = !engine.isTransparent;
            hcRedrawNeeded = false;
            break;
          case "MenuConnectorLineAuto":
            engine.ConnectorType = ConnectorLineType.Branch;
            break;
          case "MenuConnectorLineDirect":
            engine.ConnectorType = ConnectorLineType.Direct;
            break;
          case "MenuConnectorLineHook":
            engine.ConnectorType = ConnectorLineType.Hook;
            break;
          case "FittoChart":
            string[] propvals = postBackValue.Split('&');
            // The FittoChart value has the form "width&height&background-image&background-color".
            Width = new Unit(propvals[0]);
            Height = new Unit(propvals[1]);
            Style["background-image"] = propvals[2];
            Style["background-color"] = propvals[3];
            break;
          case "ActualSizeChart":
            // The requested percentage is capped at zoomMaximum: with a maximum of 300, "400"
            // gives 3.0 and "250" gives 2.5.
            zoomFactor = Math.Min(int.Parse(postBackValue), engine.zoomMaximum) / 100f;
            break;
        }
        // Saved so that the next postback's readCtxMenuParams sees the changed options.
        saveCtxMenuParams();
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region private void onHeHierarchyDraw()
    /// <summary>
    /// Raises heHierarchyDraw at most once per request and only while a redraw is needed, first
    /// restoring node images from session when the engine has none.
    /// </summary>
    private void onHeHierarchyDraw()
    {
      if (drawHandled)
      {
        return;
      }
      drawHandled = true;
      if (hcRedrawNeeded)
      {
        if (Session_Get("news") != null && engine.m_NodeImages == null)
        {
          engine.m_NodeImages = Session_Get("news") as System.Windows.Forms.ImageList;
        }
        if (heHierarchyDraw != null)
        {
          heHierarchyDraw(this, new EventArgs());
        }
      }
    }
    #endregion

    #region private void saveCtxMenuParams()
    /// <summary>
    /// Snapshots the menu, layout, connector, tooltip, transparency and zoom settings into a new
    /// LayoutOptions stored as "contMenuParams".
    /// </summary>
    private void saveCtxMenuParams()
    {
      hcAppearance.Layout = new LayoutOptions();
      hcAppearance.Layout.ExpandAll = expandAll;
      hcAppearance.Layout.CollapseAll = collapseAll;
      hcAppearance.Layout.TransparentSafe = engine.isTransparentSafe;
      hcAppearance.Layout.Transparent = engine.isTransparent;
      hcAppearance.Layout.LayoutType = engine.LayoutMode;
      hcAppearance.Layout.ConnectorType = engine.ConnectorType;
      hcAppearance.Layout.TrackBranchExpanding = engine.trackBranchExpanding;
      hcAppearance.Layout.ShowNodeToolTip = engine.ShowNodeToolTip;
      hcAppearance.Layout.Zoom = zoomFactor;
      Session_Set("contMenuParams", hcAppearance.Layout);
    }
    #endregion

    #region private void readCtxMenuParams()
    /// <summary>
    /// Reverse of saveCtxMenuParams, and it also copies expand-all into the engine; with no stored
    /// options, the current settings stay.
    /// </summary>
    private void readCtxMenuParams()
    {
      hcAppearance.Layout = Session_Get("contMenuParams") as LayoutOptions;
      if (hcAppearance.Layout != null)
      {
        engine.expandAll = expandAll = hcAppearance.Layout.ExpandAll;
        collapseAll = hcAppearance.Layout.CollapseAll;
        engine.isTransparentSafe = hcAppearance.Layout.TransparentSafe;
        engine.isTransparent = hcAppearance.Layout.Transparent;
        engine.LayoutMode = hcAppearance.Layout.LayoutType;
        engine.ConnectorType = hcAppearance.Layout.ConnectorType;
        engine.trackBranchExpanding = hcAppearance.Layout.TrackBranchExpanding;
        engine.ShowNodeToolTip = hcAppearance.Layout.ShowNodeToolTip;
        zoomFactor = hcAppearance.Layout.Zoom;
      }
    }
    #endregion

    #region session helpers
    /// <summary>
    /// Keys are prefixed with sessionKeyPrefix, so each control instance and page view has its own
    /// entries.
    /// </summary>
    private void Session_Set(string key, object value)
    {
      Page.Session[sessionKeyPrefix + key] = value;
    }

    private object Session_Get(string key)
    {
      return Page.Session[sessionKeyPrefix + key];
    }

    /// <summary>
    /// Unprefixed keys, used for image ids that already contain UniqueID and a timestamp.
    /// </summary>
    private void Session_SetRaw(string key, object value)
    {
      Page.Session[key] = value;
    }

    private object Session_GetRaw(string key)
    {
      return Page.Session[key];
    }

    /// <summary>
    /// Removes the prefixed entries written by RenderContents and saveCtxMenuParams; image entries
    /// are left alone.
    /// </summary>
    private void clearSession()
    {
      foreach (string key in new string[] { "LITE_META_EXPAND", "news", "HCCCCC", "LITE_EXPANDED_NODES", "contMenuParams" })
      {
        Session_Remove(sessionKeyPrefix + key);
      }
    }

    /// <summary>
    /// Takes the full key; callers add the prefix themselves when it is needed.
    /// </summary>
    private void Session_Remove(string key)
    {
      Page.Session.Remove(key);
    }
    #endregion

    /// <summary>
    /// Signature of the data and draw events; the data event is raised with null arguments.
    /// </summary>
    public delegate void HierarchyLoadEventHandler(object sender, EventArgs e);
  }
}
