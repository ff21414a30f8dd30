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

    private ChartEngine strWebControl;
    private HierarchyData hcData;
    private HierarchyTools hcTools;
    private AppearanceSettings hcAltText;
    private bool wcDrawn, initialized;

    private License hcLicense;

    internal bool expandAll, collapseAll;
    private bool hcRefreshNeeded;
    private string chtId;
    private string clos_guid;

    internal SortedList<String, DrawnNode> NodeDataList;
    internal int nodeSpacing;

    private System.Windows.Forms.TreeNode clickedTreeNode;
    internal TreeLevel<NodeInfo> sessionTree;

    protected string PostBackStr;

    private bool chartIsOnRender;

    private Bitmap final_image;

    private int lnodeId;
    private string open_guid;
    private string databaseCallbackMenu;
    private TreeLevel<NodeInfo> snodex;

    private bool hcRedrawNeeded = true;
    private bool imgTitleBarVisible = true;
    private string imgTitleText = "Hierarchy Chart";
    private int imgTitleHeight = 25;
    private string imgTitleHtml = string.Empty;
    private string imgLoadingHtml = "Loading...";
    private Color m_backcolor = Color.LightBlue;
    private float _zfactor = 1f;

    #endregion

    #region constructor - HierarchyWeb()
    /// <summary>
    /// Initializes a new instance of the &lt;see cref="HierarchyWeb"/&gt; class.
    /// </summary>
    public HierarchyWeb()
      : base()
    {
      strWebControl = new ChartEngine(ChartMode.Web);
      hcAltText = new AppearanceSettings();
      hcData = new HierarchyData(ref strWebControl);
      hcTools = new HierarchyTools(ref strWebControl);
      strWebControl.SetSettings(new HierarchySettings(ref strWebControl));

      if (strWebControl.backBrush == null)
      {
        strWebControl.backBrush = new HierarchyBrush(ChartDefaults.SelectionColor);
        strWebControl.backBrush.Color2 = ChartDefaults.PositiveColor;
        strWebControl.backBrush.BrushType = BrushType.LinearGradientBrush;
        strWebControl.backBrush.GradientOrientation = GradientModeType.Vertical;
      }
      if (strWebControl.nodeBrush == null) strWebControl.nodeBrush = new HierarchyBrush(ChartDefaults.TextColor);

      if (strWebControl.nodeBackBrush == null) strWebControl.nodeBackBrush = new HierarchyBrush(ChartDefaults.LinkColor);

      strWebControl.tcObj = this;

      ChartEngine.tmpLogVar = ChartEngine.smallLogo;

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
      return this.chartIsOnRender;
    }

    #region OnInit(EventArgs e)
    /// <summary>
    /// Raises the Init event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInit(EventArgs e)
    {
      this.chartIsOnRender = Page.Request.QueryString["hchartdemo"] != null;
      if (this.chartIsOnRender)
      {
        return;
      }

      PostBackStr = Page.ClientScript.GetPostBackEventReference(this, "HierarchyWeb");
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
        this.BackColor = m_backcolor;
        if ((this.Site == null) || !this.Site.DesignMode)
        {
          if (strWebControl.isTransparent || strWebControl.isTransparentSafe)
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
            if (strWebControl.isTransparent)
            {
              this.CssClass = "ImageStyle";
            }
            if (strWebControl.isTransparentSafe)
            {
              this.CssClass = "ImageStyleSafe";
            }
          }
          else
          {
            this.Style["cursor"] = "pointer";
            if (this.CssClass.StartsWith("ImageStyle"))
            {
              this.CssClass = string.Empty;
            }
          }
        }

        if (hcLicense == null) return;

        if ((this.open_guid != null) && (this.open_guid != "jsNodeClick"))
        {
          onHeHierarchyDraw();
        }
      }
      catch (Exception)
      {
        clearSession();
        strWebControl.CurrentNodes = null;
        if (heHierarchyDraw != null)
        {
          heHierarchyDraw(this, new EventArgs());
        }
      }

      base.CreateChildControls();

    }
    #endregion

    #region private string flexiDraw(string chartImgId)
    private string flexiDraw(string chartImgId)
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
        res = strWebControl.ExportImage((int)(Width.Value * _zfactor), (int)(h * _zfactor), out final_image);

        NodeDataList = strWebControl.hcNodes;

        if (res != string.Empty)
        {
          final_image = null;
          return res;
        }

        MemoryStream ms = new MemoryStream();
        final_image.Save(ms, ImageFormat.Jpeg);
        Session_SetRaw(chartImgId, ms);
        if (strWebControl.ShowNodeToolTip)
        {
          bmp = new Bitmap(200 * NodeDataList.Count, 200);
          Graphics g = Graphics.FromImage(bmp);
          int i = 0;
          foreach (DrawnNode n in NodeDataList.Values)
          {
            System.Windows.Forms.TreeNode tn = n.Node;
            final_image.Dispose();
            strWebControl.FlexiDraw(out final_image, 200, 200, ref tn);
            g.DrawImage(
              final_image,
              new Rectangle(i, 0, 200, 200)
              );
            i += 200;
          }
          g.Dispose();
          final_image.Dispose();
          MemoryStream ms1 = new MemoryStream();
          bmp.Save(ms1, ImageFormat.Jpeg);
          Session_SetRaw(chartImgId + ".ntd", ms1);
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        if (bmp != null)
        {
          bmp.Dispose();
        }
        if (final_image != null)
        {
          final_image.Dispose();
        }
      }
      return res;
    }
    #endregion

    #region protected override void LoadControlState(object savedState)
    protected override void LoadControlState(object savedState)
    {
      object[] myState = (object[])savedState;
      if (myState == null)
      {
        return;
      }
      base.LoadControlState(myState[0]);
      clos_guid = myState[1] as string;
    }
    #endregion

    #region protected override object SaveControlState()
    protected override object SaveControlState()
    {
      object[] myState = new object[2];
      myState[0] = base.SaveControlState();

      // Save additional state.
      if (clos_guid == null)
      {
        clos_guid = this.UniqueID + DateTime.Now.ToString("yyyyMMMMddHH.mmssfff");
      }
      myState[1] = clos_guid;
      return myState;
    }
    #endregion

    #region events
    [Category("Hierarchy_Events")]
    [Description("Raised when a node is clicked by mouse.")]
    public event HierarchyEventHandler heNodeClick;

    [Category("Hierarchy_Events")]
    [Description("Raised when a node is expanded or collapsed.")]
    public event HierarchyEventHandler heNodeExpandCollapse;

    [Category("Hierarchy_Events")]
    [Description("Raised when chart data is needed. Load data to the control here.")]
    public event HierarchyLoadEventHandler heHierarchyData;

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
        return strWebControl.stSettings;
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
        return strWebControl.treeView;
      }
      set
      {
        if (value == null)
        {
          strWebControl.treeView = new TreeView();
          return;
        }

        if (strWebControl.CurrentNodes == null)
        {
          strWebControl.treeView = value;
          hsWebTreeToLite(strWebControl.treeView.Nodes, ref sessionTree);
          Session_Set("LITE_META_EXPAND", strWebControl.metaExpand);
          return;
        }
        strWebControl.metaExpand = int.Parse(Session_Get("LITE_META_EXPAND").ToString());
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
        if (strWebControl.SourceTree != null)
        {
          strWebControl.hpDataXmlContent = hcData.ExportXml(strWebControl.SourceTree);
        }
        return strWebControl.hpDataXmlContent;
      }
      set
      {

        string msg = hcData.LoadFromXmlContent(value);
        if (msg.Length == 0)
          strWebControl.hpDataXmlContent = value;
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
        if (strWebControl.treeView == null)
          strWebControl.treeView = new TreeView();

        return strWebControl.treeView.Nodes;
      }
      set
      {
        if (value == null)
          return;

        hsWebTreeToLite(value, ref sessionTree);
      }
    }

    private void hsWebTreeToLite(TreeNodeCollection webNodes, ref TreeLevel<NodeInfo> root)
    {
      if (strWebControl.CurrentNodes != null)
      {
        strWebControl.CurrentNodes.Clear();
      }
      strWebControl.CurrentNodes = new System.Windows.Forms.TreeView().Nodes;
      root = new TreeLevel<NodeInfo>(new NodeInfo(), null);
      lnodeId = 0;
      foreach (TreeNode tn in webNodes)
      {
        System.Windows.Forms.TreeNode toAdd = hsWebTreeToLite(tn, root);
        if (tn.Expanded == null || (bool)tn.Expanded)
          toAdd.Expand();
        else
          toAdd.Collapse();

        strWebControl.CurrentNodes.Add(toAdd);
      }

      strWebControl.ClearHierarchies();
    }

    private System.Windows.Forms.TreeNode hsWebTreeToLite(TreeNode child, TreeLevel<NodeInfo> parent)
    {
      System.Windows.Forms.TreeNode retTreeNode = new System.Windows.Forms.TreeNode(child.Text);

      #region formatting data properties

      retTreeNode.Name = child.Value.Trim().Replace("<bDR/>", "\n");

      if ((retTreeNode.Name.Length == 0) || (retTreeNode.Name == "HT_TOP_NODE"))
        retTreeNode.Name = "GuiD" + (lnodeId++);

      retTreeNode.Tag = child.DataItem;

      retTreeNode.StateImageKey = child.NavigateUrl;

      retTreeNode.ToolTipText = child.ToolTip;

      if (child.Expanded == null || (bool)child.Expanded)
        retTreeNode.Expand();
      else
        retTreeNode.Collapse();

      #endregion


      int index = parent.Add(new NodeInfo(retTreeNode.Name,
                                       retTreeNode.Text,
                                       retTreeNode.ToolTipText,
                                       retTreeNode.Tag == null ? string.Empty : retTreeNode.Tag.ToString(), retTreeNode.ImageIndex, retTreeNode.StateImageKey, retTreeNode.IsExpanded
                                      ));

      foreach (TreeNode tn in child.ChildNodes)
      {
        retTreeNode.Nodes.Add(hsWebTreeToLite(tn, parent.GetChild(index)));
        if (child.Expanded == null || (bool)child.Expanded)
          retTreeNode.Expand();
        else
          retTreeNode.Collapse();
      }
      return retTreeNode;
    }

    private void hsWebTreeToHier(System.Windows.Forms.TreeNodeCollection tnroot, TreeLevel<NodeInfo> parent)
    {
      if (tnroot == null)
      {
        return;
      }

      foreach (System.Windows.Forms.TreeNode child in tnroot)
      {
        int index = parent.Add(new NodeInfo(child.Name, child.Text, child.ToolTipText, child.Tag == null ? string.Empty : child.Tag.ToString(),
                                                  child.ImageIndex, child.StateImageKey, child.IsExpanded));

        if (child.Nodes.Count > 0)
        {
          hsWebTreeToHier(child.Nodes, parent.GetChild(index));
        }
      }
    }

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
          if (open_guid == "jsTreeViewExpandInvoke" && info.Name == databaseCallbackMenu)
          {
            snodex = item;
          }
        }
        else if (info.Name == databaseCallbackMenu)
        {
          if (open_guid == "jsTreeViewCollapseInvoke")
          {
            if (item.Value.Expanded)
              newTN.Collapse();
            else
              newTN.Expand();
            item.Value.Expanded = !item.Value.Expanded;
          }
          else if (open_guid == "ExpandAll")
          {
            newTN.Expand();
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
        return this.hcAltText.Text;
      }
      set
      {
        hcAltText.Text = value;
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
        return this.hcAltText.Mode;
      }
      set
      {
        hcAltText.Mode = value;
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
        return this.hcAltText.URL;
      }
      set
      {
        hcAltText.URL = value;
        if (!hcAltText.URL.EndsWith(".aspx"))
        {
          if (hcAltText.URL.Contains("http://") || (hcAltText.URL.Contains("https://") && !hcAltText.URL.EndsWith("/")))
          {
            hcAltText.URL += "/";
            return;
          }
          hcAltText.URL += "default.aspx";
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
        return this.hcAltText.Target;
      }
      set
      {
        hcAltText.Target = value;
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
      get { return strWebControl.ShowNodeToolTip; }
      set { strWebControl.ShowNodeToolTip = value; }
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
      get { return strWebControl.showContextMenu; }
      set { strWebControl.showContextMenu = value; }
    }
    #endregion

    [Category("Hierarchy_Photo")]
    [ParenthesizePropertyName(true)]
    [Description("Whether normal tooltip should be shown or not.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
    public bool hpShowToolTip
    {
      get { return strWebControl.ShowNormalToolTip; }
      set { strWebControl.ShowNormalToolTip = value; }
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
        return strWebControl.zoomVisible;
      }
      set
      {
        strWebControl.zoomVisible = value;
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
        return strWebControl.zoomByMouse;
      }
      set
      {
        strWebControl.zoomByMouse = value;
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
        return strWebControl.zoomMaximum;
      }
      set
      {
        string myExp = "hpZoomMaximum";
        int minIp = 100;
        int maxIp = 500;
        if (ChartEngine.EnsureRange(myExp, value, minIp, maxIp))
        {
          strWebControl.zoomMaximum = value;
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
        return strWebControl.zoomValue;
      }
      set
      {
        string myExp = "hpZoomValue";
        int minIp = 100;
        int maxIp = this.strWebControl.zoomMaximum;
        if (ChartEngine.EnsureRange(myExp, value, minIp, maxIp) == false)
        {
          return;
        }
        else
        {
          strWebControl.zoomValue = value;
          _zfactor = (float)value / 100;
        }
      }
    }
    #endregion


    #region void OnPreRender(EventArgs e)
    protected override void OnPreRender(EventArgs e)
    {
      ClientScriptManager cs = Page.ClientScript;
      Type cstype = this.GetType();

      string qstr = this.Page.Request.QueryString["hchartdemo"];

      if (qstr != "initial")
      {
        if (qstr != "refresh" && cs.IsClientScriptBlockRegistered("GlBoxZoomHierarchyClientCallbackRoutine") == false)
          cs.RegisterClientScriptInclude(cstype, "GlBoxZoomHierarchyClientCallbackRoutine", cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.js"));
      }

      base.OnPreRender(e);

      try
      {
        if ((this.Site != null) && this.Site.DesignMode)
        {
          Bitmap designImage;

          Page.Response.ContentType = "image/jpeg";

          strWebControl.ExportImage((int)Width.Value, (int)Height.Value, out designImage);

          NodeDataList = strWebControl.hcNodes;

          designImage.Save(this.Page.Response.OutputStream, ImageFormat.Jpeg);
        }
        else
        {
          chtId = this.Page.Request.QueryString["hchart_id"];

          if (qstr == "initial" || qstr == "refresh")
          {
            Page.Response.ContentType = "image/jpeg";
            MemoryStream ms = Session_GetRaw(chtId) as MemoryStream;

            if (ms != null)
            {
              Page.Response.Cache.SetCacheability(HttpCacheability.Private);
              Page.Response.Cache.SetExpires(System.DateTime.Now.AddDays(1));
              Page.Response.Cache.SetMaxAge(System.TimeSpan.FromDays(1));
              Page.Response.Cache.SetNoServerCaching();
              ms.WriteTo(this.Page.Response.OutputStream);
              Session_Remove(chtId);
            }
            else
            {
              Page.Response.ClearContent();
              Page.Response.StatusCode = 304;
              Page.Response.SuppressContent = true;
            }
            wcDrawn = true;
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
      if (wcDrawn)
      {
        return;
      }
      this.EnsureChildControls();
      base.Render(writer);
    }
    #endregion

    #region protected override void RenderContents(HtmlTextWriter writer)
    protected override void RenderContents(HtmlTextWriter writer)
    {
      try
      {
        if (wcDrawn)
          return;
        if ((this.Site != null) && this.Site.DesignMode)
        {
          string licenseMessage;
          if (!LicenseManager.UsageMode.Equals(LicenseUsageMode.Designtime) || ChartEngine.ValidateLicense(out licenseMessage))
          {
            writer.Write("<div title=\"Error\">\r\n" +
                  "<font face=\"Verdana\" color=\"red\" size=\"2\">" + "There's an error with the Hierarchy web control named '" +
                  this.ID + "'.</font> <font face=\"Verdana\" size=\"2\">" +
                  "<br/>Error: " +
                  this.hcAltText.Text +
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

          if (strWebControl.CurrentNodes == null || hcRefreshNeeded)
          {
            if (heHierarchyData != null)
            {
              sessionTree = null;
              heHierarchyData(this, null);

              if (strWebControl.m_NodeImages != null)
                Session_Set("news", strWebControl.m_NodeImages);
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

          chtId = this.UniqueID + DateTime.Now.ToString("yyyyMMMMddHH.mmssfff");
          string strError = flexiDraw(chtId);

          if (strError.Length != 0)
          {
            if (ChartEngine.IsInNetDbg)
            {
              writer.Write(strError);
            }
            else
            {
              if (final_image == null)
              {
                writer.Write("No chart to display!");
              }
            }
            clearSession();
            return;
          }

          getHtmlStr(out snippet, chtId);
        }
        else
        {
          snippet = Session_Get("LITE_EXPANDED_NODES").ToString();
        }
        writer.Write(snippet);
        writeInlineExtraContent(ref writer);
        writer.Write(string.Format("<!--Copyright(c) Evdanix Software (F) LTD {0}-->", ChartEngine.CopyrightYear()));

        if (strWebControl.jsformat || strWebControl.printChartPopup || (hcAltText.Mode == DrillDownModeType.PostBack) || strWebControl.showContextMenu)
        {
          if (sessionTree == null)
          {
            sessionTree = new TreeLevel<NodeInfo>(new NodeInfo(), null);
            hsWebTreeToHier(strWebControl.CurrentNodes, sessionTree);
          }
          Session_Set("LITE_META_EXPAND", strWebControl.metaExpand);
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

    private void getHtmlStr(out string value, string snippid)
    {
      try
      {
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
          imgTitleHeight = 0;
        }
        sb.AppendFormat(string.Format("<div class='wait' id='_0' style=\"display: none; top: {0}px; left: {1}px; width: {3}px; height: {4}px; \">{2}</div>", (this.Height.Value / 2), ((this.Width.Value - 30) / 2), imgLoadingHtml, this.Width.Value, (this.Height.Value - imgTitleHeight)), new object[0]);

        if (strWebControl.ShowNodeToolTip)
        {
          sb.AppendFormat("<div class=\"tooltip1\" id='iToolTip1' onmouseover='jsMouseOverEventTooltip(\"{0}\", \"{1}\", \"{2}\")' onmouseout='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"hidden\";' style=\"width: 200px; height:200px; visibility: hidden;\" ></div>", this.UniqueID, scriptPath, snippid, hcAltText.Text);
        }
        else
        {
          sb.AppendFormat("<div class=\"tooltip1\" id='iToolTip1' onmouseover='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"visible\";' onmouseout='javascript:document.getElementById(\"iToolTip1\").style.visibility=\"hidden\";' style=\"width: 200px; visibility: hidden;\" ></div>", this.UniqueID, this.Page.Request.Path, snippid, hcAltText.Text);
        }

        sb.AppendFormat("<div style=\"padding:0\"> <div id=\"{0}\" class=\"hcChart\" onscroll=\"javascript:hsClientScrollEvent(this.id)\" style=\"position: relative; overflow: auto; padding:0; border-width:0; height: {1}px\"><img src=\"{2}?hchartdemo=initial&amp;hchart_id={3}\" alt=\"{4}\" />", this.UniqueID, this.Height.Value - imgTitleHeight, HttpUtility.HtmlAttributeEncode(this.Page.Request.Path), snippid, hcAltText.Text);

        int ctr = 0;

        if (hcAltText.URL.Length == 0)
          hcAltText.URL = "default.aspx";

        foreach (DrawnNode node in NodeDataList.Values)
        {
          ++ctr;

          Rectangle NP = node.Rect;
          string name = HttpUtility.HtmlAttributeEncode(node.Node.Name), scriptName = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.Name));
          sb.AppendFormat("<div class='Floater' style='z-index: 1' data-name='{0}'", name);
          if (hcAltText.Mode == DrillDownModeType.PostBack)
          {
            sb.AppendFormat(" onClick=\"javascript:jsNodeClick('{0}');\"", scriptName);
          }
          else if (hcAltText.Mode == DrillDownModeType.Navigate)
          {
            sb.AppendFormat(" onClick=\"location.href='{0}'\"", HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.StateImageKey)));
          }
          else if (hcAltText.Mode == DrillDownModeType.NavigateNode)
          {
            sb.AppendFormat(" onClick=\"location.href='{0}?{1}';\"", hcAltText.URL, scriptName);
          }
          else if (hcAltText.Mode == DrillDownModeType.JavaScript)
          {
            sb.AppendFormat(" onClick=\"jsNodeClick('{0}');\"", scriptName);
          }
          else
          {
            sb.Append(" onClick=\"javascript:return;\"");
          }

          if (strWebControl.ShowNodeToolTip || strWebControl.useCssShapes)
          {
            string editedShape = string.Empty;
            string pos = string.Empty;
            if (strWebControl.useCssShapes)
            {
              BorderShapeType nodeType;
              if (node.Node.Level < strWebControl.borderShapeTypeList.Count)
              {
                nodeType = strWebControl.borderShapeTypeList[node.Node.Level];
              }
              else
              {
                nodeType = strWebControl.borderShapeTypeList[0];
              }
              editedShape = string.Format("width:{2}px;height:{3}px;-moz-opacity:inherit; filter:progid:dximagetransform.microsoft.alpha(enabled=1,opacity=100, FinishOpacity=100,style=0);-moz-transform: matrix(1,0,0,1,0,0);-o-transform: matrix(1,0,0,1,0,0);-webkit-transform: matrix(1,0,0,1,0,0);-ms-transform: matrix(1,0,0,1,0,0);", NP.Left, NP.Top + imgTitleHeight, NP.Width, NP.Height, nodeType == BorderShapeType.Circle ? 0 : 1, (strWebControl.balanceFactor == BalanceFactorType.NoReflection) ? 0 : (int)((strWebControl.bfTilt) * NP.Width), (strWebControl.balanceFactor == BalanceFactorType.NoReflection) ? 0 : 2 * (int)((strWebControl.bfTilt) * NP.Height - ((NP.Width / 8d) * strWebControl.bfScale)), (strWebControl.balanceFactor == BalanceFactorType.NoReflection) ? 0f : (strWebControl.bfScale * -100f));
              pos = "left: 50%;top:50%; margin-left: -22px; margin-top: -22px;";
            }

            if (strWebControl.ShowNodeToolTip)
            {
              editedShape += string.Format("jsMouseOverEventNodeToolTip(this, 'iToolTip1', {0}, '{1}', '{2}', 0);", ctr - 1, scriptPath, snippid);
              pos += "onmouseout_ToolTipShow('iToolTip1');";
            }
            sb.AppendFormat(" data-shape=\"{0}\" data-pos=\"{1}\"", editedShape, pos);
          }

          sb.AppendFormat("><div class='Node' onMouseOver=\"return jsMouseOverEvent('{0}', '{6}');\" onMouseMove=\"return jsMouseMoveEvent('{0}', '{6}');\" onMouseOut=\"return jsMouseOutEvent('{0}', '{6}');\" title='{1}'  style=\"left: {2}px; top: {3}px; width: {4}px; height: {5}px; border-width:0px; position: relative\" ></div></div>",
                          HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(node.Node.Text.Replace("\n", "<bDR/>"))),
                          HttpUtility.HtmlAttributeEncode(!strWebControl.ShowNormalToolTip ? string.Empty : node.Node.ToolTipText.Length == 0 ? node.Node.Text.Replace("\n", "<bDR/>") : node.Node.ToolTipText),
                          NP.Left,
                          NP.Top,
                          NP.Width,
                          NP.Height,
                          hcAltText.Target);

          if (strWebControl.jsformat || strWebControl.printChartPopup)
          {
            Rectangle better, other;
            NP = strWebControl.GetNodeWithTitle(NP, nodeSpacing, out better, out other);
            if (strWebControl.jsformat)
            {
              sb.AppendFormat("<div class=\"toplink\" title=\"chart node := {0}\"  style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-color: transparent; border-style: none; border-width: 1px; padding: 0px; z-index: 100%;\"><a href=\"@URL@#{0}\"></a></div>\r\n", name, NP.Left, NP.Top, NP.Width, NP.Height);
            }
            if (strWebControl.printChartPopup)
            {
              sb.AppendFormat("<div class=\"Floater1\" style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-image: url(@URL@?<%=this.currImgDefault.s%>=chr); border-style: none; border-width: 1px; padding: 0px; z-index: 100%;\"><table class=\"pop\"><tr><td></td></tr></table></div>\r\n", node.Node.Name, other.Left, other.Top, other.Width, other.Height);

              sb.AppendFormat("<div class=\"Floater2\" style=\"position: absolute; top: {2}px; left: {1}px; width: {3}px; height: {4}px; background-image: url(@URL@?<%=this.currImgDefault.e%>=chr); border-style: none; border-width: 0px; padding: 0px; z-index: 100%;\"><table class=\"pop\"><tr><td></td></tr></table></div>\r\n", node.Node.Name, better.Left, better.Top, better.Width, better.Height);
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

    private void writeInlineExtraContent(ref HtmlTextWriter writer)
    {
      ClientScriptManager cs = Page.ClientScript;
      Type cstype = this.GetType();
      writer.Write(string.Format("<script type=\"text/javascript\">var GlBoxZoomHierarchyVars={{width:'{0}'}};</script>", Width));
      writer.Write("<link href=" + cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.StyleSheet.css") + " rel='stylesheet' type='text/css' />");

      if (strWebControl.showContextMenu)
      {
        writer.Write(string.Concat(new string[] {
          "<script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenu.js"),
          "></script><script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenuS.js"),
          "></script>" }));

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
        flags[4] = strWebControl.LayoutMode == ChartLayoutType.DirectDraw ? flagOn : string.Empty;
        flags[5] = strWebControl.LayoutMode == ChartLayoutType.DirectDraw ? flagSet : string.Empty;
        flags[6] = strWebControl.LayoutMode == ChartLayoutType.FlexiDraw ? flagOn : string.Empty;
        flags[7] = strWebControl.LayoutMode == ChartLayoutType.FlexiDraw ? flagSet : string.Empty;
        flags[8] = strWebControl.LayoutMode == ChartLayoutType.FlexiExtended ? flagOn : string.Empty;
        flags[9] = strWebControl.LayoutMode == ChartLayoutType.FlexiExtended ? flagSet : string.Empty;
        flags[10] = strWebControl.trackBranchExpanding ? flagSet : string.Empty;
        flags[11] = strWebControl.ConnectorType == ConnectorLineType.Branch ? flagOn : string.Empty;
        flags[12] = strWebControl.ConnectorType == ConnectorLineType.Branch ? flagSet : string.Empty;
        flags[13] = strWebControl.ConnectorType == ConnectorLineType.Direct ? flagOn : string.Empty;
        flags[14] = strWebControl.ConnectorType == ConnectorLineType.Direct ? flagSet : string.Empty;
        flags[15] = strWebControl.ConnectorType == ConnectorLineType.Hook ? flagOn : string.Empty;
        flags[16] = strWebControl.ConnectorType == ConnectorLineType.Hook ? flagSet : string.Empty;
        flags[17] = strWebControl.ShowNodeToolTip ? flagSet : string.Empty;
        flags[18] = strWebControl.isTransparentSafe ? flagSet : string.Empty;
        flags[19] = strWebControl.isTransparent ? flagSet : string.Empty;
        writer.Write(string.Format(menuFormat, flags));
      }

      if (strWebControl.zoomVisible || strWebControl.zoomByMouse)
      {
        writer.Write("<script type=\"text/javascript\" src=" + cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WMouseRollClientScript_.mousewheel.js") + "></script>");
        writer.Write(string.Concat(new string[] {
          "<script type=\"text/javascript\">",
          string.Format("var hcClientMouseRollVars={{zoomVisible:{0},zoomByMouse:{1},zoomMaximum:{2},zoomValue:{3}}};", strWebControl.zoomVisible ? 1 : 0, strWebControl.zoomByMouse ? 1 : 0, strWebControl.zoomMaximum, _zfactor * 100f),
          "</script><script type=\"text/javascript\" src=",
          cs.GetWebResourceUrl(cstype, "ZenviZo.Hierarchy._WMouseRollClientScript_.mouseroll.js"),
          "></script>" }));
      }

      writer.Write("<script type='text/javascript'>var hcTransparentSafe=0; var hcTransparent=0;</script>");
      if (strWebControl.isTransparentSafe)
      {
        writer.Write("<script type='text/javascript'>hcTransparentSafe=1;</script>");
      }
      if (strWebControl.isTransparent)
      {
        writer.Write("<script type='text/javascript'>hcTransparent=1;</script>");
        if (strWebControl.transparency != null)
        {
          if (strWebControl.isTransparentSafe || strWebControl.isTransparent)
          {
            writer.Write(string.Concat(new string[] {
              "<script type='text/javascript'>var hcTransparentArea={x:",
              strWebControl.transparency.X.ToString(),
              ",y:",
              strWebControl.transparency.Y.ToString(),
              ",w:",
              strWebControl.transparency.Width.ToString(),
              ",h:",
              strWebControl.transparency.Height.ToString(),
              ",ox:",
              strWebControl.transparency.OffsetX.ToString(),
              ",oy:",
              strWebControl.transparency.OffsetY.ToString(),
              "};</script>" }));
          }
        }
      }
    }
    #endregion


    #region public void RaisePostBackEvent(string eventArgument)
    public void RaisePostBackEvent(string eventArgument)
    {
      try
      {
        onHeHierarchyDraw();
        ClientScriptManager cs = Page.ClientScript;
        cs.RegisterClientScriptBlock(this.GetType(), "isEventInvoked", "var isEventInvoked = true;", true);
        readCtxMenuParams();
        open_guid = this.Page.Request.Form["__EVENTARGUMENT"];
        databaseCallbackMenu = this.Page.Request.Form["__SCRIPTCALLEVENTARGUMENT"];
        if (databaseCallbackMenu.Contains("MarkParamChanges="))
        {
          if (open_guid != "FittoChart")
          {
            string[] p = databaseCallbackMenu.Split('&');
            Style["background-image"] = p[1];
            Style["background-color"] = p[2];
            databaseCallbackMenu = p[0];
          }
        }

        bool? expandState = null;
        if (open_guid == "EnableTopNode")
        {
          expandState = true;
          expandAll = true;
          collapseAll = false;
        }
        else if (open_guid == "DisableTopNode")
        {
          expandState = false;
          collapseAll = true;
          expandAll = false;
        }
        sessionTree = Session_Get("HCCCCC") as TreeLevel<NodeInfo>;
        if (sessionTree != null)
        {
          strWebControl.metaExpand = int.Parse(Session_Get("LITE_META_EXPAND").ToString());
          strWebControl.CurrentNodes = new System.Windows.Forms.TreeView().Nodes;
          if (open_guid == "jsTreeViewExpandInvoke")
          {
            hsLiteToTree(sessionTree, strWebControl.CurrentNodes, false);

            clickedTreeNode = strWebControl.CurrentNodes.Find(databaseCallbackMenu, true)[0];
            for (System.Windows.Forms.TreeNode tn = clickedTreeNode.Parent; tn != null; tn = tn.Parent)
            {
              tn.Handle.ToString();
              tn.Expand();
            }
            for (TreeLevel<NodeInfo> level = snodex.Parent; level != null; level = level.Parent)
            {
              level.Value.Expanded = true;
            }
          }
          else
          {
            hsLiteToTree(sessionTree, strWebControl.CurrentNodes, expandState);
          }
        }
        if (strWebControl.CurrentNodes == null)
        {
          return;
        }
        if (open_guid == "jsNodeClick" || open_guid == "jsTreeViewCollapseInvoke" || open_guid == "ExpandAll")
        {
          clickedTreeNode = strWebControl.CurrentNodes.Find(databaseCallbackMenu, true)[0];
        }

        switch (open_guid)
        {
          case "jsNodeClick":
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
            expandAll = false;
            collapseAll = false;
            break;
          case "DirectDrawLayout":
            strWebControl.LayoutMode = ChartLayoutType.DirectDraw;
            break;
          case "FlexiDrawLayout":
            strWebControl.LayoutMode = ChartLayoutType.FlexiDraw;
            break;
          case "FlexiExtendedLayout":
            strWebControl.LayoutMode = ChartLayoutType.FlexiExtended;
            break;
          case "EdgeConnectorTreeMode":
            strWebControl.trackBranchExpanding = !strWebControl.trackBranchExpanding;
            break;
          case "ShowToolTipNode":
            strWebControl.ShowNodeToolTip = !strWebControl.ShowNodeToolTip;
            break;
          case "jsFormat":
            strWebControl.isTransparentSafe = !strWebControl.isTransparentSafe;
            hcRedrawNeeded = false;
            break;
          case "PrintChartPopup":
            strWebControl.isTransparent = !strWebControl.isTransparent;
            hcRedrawNeeded = false;
            break;
          case "MenuConnectorLineAuto":
            strWebControl.ConnectorType = ConnectorLineType.Branch;
            break;
          case "MenuConnectorLineDirect":
            strWebControl.ConnectorType = ConnectorLineType.Direct;
            break;
          case "MenuConnectorLineHook":
            strWebControl.ConnectorType = ConnectorLineType.Hook;
            break;
          case "FittoChart":
            string[] propvals = databaseCallbackMenu.Split('&');
            Width = new Unit(propvals[0]);
            Height = new Unit(propvals[1]);
            Style["background-image"] = propvals[2];
            Style["background-color"] = propvals[3];
            break;
          case "ActualSizeChart":
            _zfactor = Math.Min(int.Parse(databaseCallbackMenu), strWebControl.zoomMaximum) / 100f;
            break;
        }
        saveCtxMenuParams();
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region private void onHeHierarchyDraw()
    private void onHeHierarchyDraw()
    {
      if (initialized)
      {
        return;
      }
      initialized = true;
      if (hcRedrawNeeded)
      {
        if (Session_Get("news") != null && strWebControl.m_NodeImages == null)
        {
          strWebControl.m_NodeImages = Session_Get("news") as System.Windows.Forms.ImageList;
        }
        if (heHierarchyDraw != null)
        {
          heHierarchyDraw(this, new EventArgs());
        }
      }
    }
    #endregion

    #region private void saveCtxMenuParams()
    private void saveCtxMenuParams()
    {
      hcAltText.Layout = new LayoutOptions();
      hcAltText.Layout.AutoLayout = expandAll;
      hcAltText.Layout.Animate = collapseAll;
      hcAltText.Layout.AllowDrag = strWebControl.isTransparentSafe;
      hcAltText.Layout.SnapToGrid = strWebControl.isTransparent;
      hcAltText.Layout.LayoutType = strWebControl.LayoutMode;
      hcAltText.Layout.ConnectorType = strWebControl.ConnectorType;
      hcAltText.Layout.ShowLabels = strWebControl.trackBranchExpanding;
      hcAltText.Layout.ShowShadows = strWebControl.ShowNodeToolTip;
      hcAltText.Layout.Zoom = _zfactor;
      Session_Set("contMenuParams", hcAltText.Layout);
    }
    #endregion

    #region private void readCtxMenuParams()
    private void readCtxMenuParams()
    {
      hcAltText.Layout = Session_Get("contMenuParams") as LayoutOptions;
      if (hcAltText.Layout != null)
      {
        strWebControl.expandAll = expandAll = hcAltText.Layout.AutoLayout;
        collapseAll = hcAltText.Layout.Animate;
        strWebControl.isTransparentSafe = hcAltText.Layout.AllowDrag;
        strWebControl.isTransparent = hcAltText.Layout.SnapToGrid;
        strWebControl.LayoutMode = hcAltText.Layout.LayoutType;
        strWebControl.ConnectorType = hcAltText.Layout.ConnectorType;
        strWebControl.trackBranchExpanding = hcAltText.Layout.ShowLabels;
        strWebControl.ShowNodeToolTip = hcAltText.Layout.ShowShadows;
        _zfactor = hcAltText.Layout.Zoom;
      }
    }
    #endregion

    #region session helpers
    private void Session_Set(string key, object value)
    {
      Page.Session[clos_guid + key] = value;
    }

    private object Session_Get(string key)
    {
      return Page.Session[clos_guid + key];
    }

    private void Session_SetRaw(string key, object value)
    {
      Page.Session[key] = value;
    }

    private object Session_GetRaw(string key)
    {
      return Page.Session[key];
    }

    private void clearSession()
    {
      foreach (string key in new string[] { "LITE_META_EXPAND", "news", "HCCCCC", "LITE_EXPANDED_NODES", "contMenuParams" })
      {
        Session_Remove(clos_guid + key);
      }
    }

    private void Session_Remove(string key)
    {
      Page.Session.Remove(key);
    }
    #endregion

    public delegate void HierarchyLoadEventHandler(object sender, EventArgs e);
  }
}
