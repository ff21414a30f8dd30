using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ZenviZo.Hierarchy
{
    internal sealed partial class HierarchyWin
    {
        #region HierarchyWin.Designer.cs Members
        /// <summary>
        /// 释放由 Dispose() 使用的所有资源。
        /// </summary>
        /// <param name="disposing">NA</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                heAfterRefresh = null;// free all

                hierarchy1.RemoveNodeClickHandler(new HierarchyEventHandler(OnNodeClick));
                hierarchy1.RemoveChartClickHandler(new HierarchyEventHandler(OnChartClick));
                hierarchy1.RemoveChartMouseDownHandler(new MouseEventHandler(OnChartMouseDown));
                hierarchy1.RemoveChartMouseUpHandler(new MouseEventHandler(OnChartMouseUp));
                hierarchy1.RemoveNodeEnterHandler(new HierarchyEventHandler(OnNodeMouseEnter));
                hierarchy1.RemoveNodeLeaveHandler(new HierarchyEventHandler(OnNodeMouseLeave));
                hierarchy1.RemoveNodeItemEnterHandler(new HierarchyEventHandler(OnNodeItemMouseEnter));
                hierarchy1.RemoveNodeItemLeaveHandler(new HierarchyEventHandler(OnNodeItemMouseLeave));
                hierarchy1.RemoveNodeExpandCollapseHandler(new HierarchyEventHandler(OnNodeExpandCollapse));
                hierarchy1.RemoveChartPaintHandler(new HierarchyPaintEventHandler(OnAfterRefresh));
                hierarchy1.RemoveNodeDragDropHandler(new HierarchyDragDropEventHandler(OnNodeDragDropStart));
                hierarchy1.RemoveNodeDragDropCompletedHandler(new HierarchyDragDropCompletedEventHandler(OnNodeDragDropCompleted));

                components.Dispose();
            }
            if (disposing && license != null)
            {
                license.Dispose();
                license = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyWin));
            this.llblUni = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ctlToolStripMenu = new ZenviZo.Hierarchy.HierarchyToolStrip();
            this.tsiExpandAll = new System.Windows.Forms.ToolStripButton();
            this.tsiCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiWideView = new System.Windows.Forms.ToolStripButton();
            this.toolStripDDBtnNodesDraw = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsiDrawDirect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiDrawFlexi = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiDrawFlexiExtended = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiDrawWideView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDDBtnNodesConn = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsiConnectorBranch = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiConnectorDirect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiConnectorHook = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tslblSearch = new System.Windows.Forms.ToolStripLabel();
            this.tstxtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtnSearchDetails = new System.Windows.Forms.ToolStripButton();
            this.tsbtnNext = new System.Windows.Forms.ToolStripButton();
            this.tslblIndex = new System.Windows.Forms.ToolStripLabel();
            this.tsbtnPrevious = new System.Windows.Forms.ToolStripButton();
            this.tsbtnHighlightAll = new System.Windows.Forms.ToolStripButton();
            this.tscmbSearchType = new System.Windows.Forms.ToolStripComboBox();
            this.tsbtnMatchCase = new System.Windows.Forms.ToolStripButton();
            this.ctlStatusStrip = new ZenviZo.Hierarchy.HierarchyStatusStrip();
            this.btnResize = new System.Windows.Forms.Button();
            this.btnHome = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.ZoomSlider = new ZoomSlider();
            this.tbtnFullScreen = new ScalablePanel();
            this.ctlToolStripTop = new HierarchyToolStrip();
            this.ctlToolStripLeft = new HierarchyToolStrip();
            this.ctlToolStripMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // llblUni
            // 
            this.llblUni.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llblUni.AutoSize = true;
            this.llblUni.BackColor = System.Drawing.Color.Bisque;
            this.llblUni.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.llblUni.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llblUni.Location = new System.Drawing.Point(30, 176);
            this.llblUni.Name = "llblUni";
            this.llblUni.Size = new System.Drawing.Size(88, 18);
            this.llblUni.TabIndex = 6;
            this.llblUni.TabStop = true;
            this.llblUni.Text = "Hierarchy Control";
            this.toolTip1.SetToolTip(this.llblUni, "press F2/F3/F4 to fullscreen");
            this.llblUni.Visible = false;
            this.llblUni.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblUni_LinkClicked);
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // ToolStripMenu
            // 
            this.ctlToolStripMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ctlToolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiExpandAll,
            this.tsiCollapseAll,
            this.toolStripSeparator1,
            this.tsiWideView,
            this.toolStripDDBtnNodesDraw,
            this.toolStripDDBtnNodesConn,
            this.toolStripSeparator2,
            this.tslblSearch,
            this.tstxtSearch,
            this.tsbtnSearchDetails,
            this.tsbtnNext,
            this.tslblIndex,
            this.tsbtnPrevious,
            this.tsbtnHighlightAll,
            this.tscmbSearchType,
            this.tsbtnMatchCase});
            this.ctlToolStripMenu.Location = new System.Drawing.Point(0, 0);
            this.ctlToolStripMenu.Name = "ctlToolStripMenu";
            this.ctlToolStripMenu.Size = new System.Drawing.Size(217, 25);
            this.ctlToolStripMenu.TabIndex = 10;
            this.ctlToolStripMenu.Text = "menuStrip1";
            this.ctlToolStripMenu.Visible = false;
            this.ctlToolStripMenu.VisibleChanged += new System.EventHandler(this.ctlStatusStrip_VisibleChanged);
            // 
            // tsiExpandAll
            // 
            this.tsiExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsiExpandAll.Image = ImageResources.ExpandImage();
            this.tsiExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsiExpandAll.Name = "tsiExpandAll";
            this.tsiExpandAll.Size = new System.Drawing.Size(23, 22);
            this.tsiExpandAll.Text = "Expand All";
            this.tsiExpandAll.Click += new System.EventHandler(this.OnExpandAllClick);
            // 
            // tsiCollapseAll
            // 
            this.tsiCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsiCollapseAll.Image = ImageResources.CollapseImage();
            this.tsiCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsiCollapseAll.Name = "tsiCollapseAll";
            this.tsiCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.tsiCollapseAll.Text = "Collapse All";
            this.tsiCollapseAll.Click += new System.EventHandler(this.OnCollapseAllClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsiWideView
            // 
            this.tsiWideView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsiWideView.Image = ImageResources.WideViewImage();
            this.tsiWideView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsiWideView.Name = "tsiWideView";
            this.tsiWideView.Size = new System.Drawing.Size(23, 22);
            this.tsiWideView.Text = "Wide View";
            this.tsiWideView.ToolTipText = "Wide View";
            this.tsiWideView.Click += new System.EventHandler(this.tsiWideView_Click);
            // 
            // toolStripDDBtnNodesDraw
            // 
            this.toolStripDDBtnNodesDraw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDDBtnNodesDraw.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiDrawDirect,
            this.tsiDrawFlexi,
            this.tsiDrawFlexiExtended,
            this.toolStripMenuItem1,
            this.tsiDrawWideView});
            this.toolStripDDBtnNodesDraw.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDDBtnNodesDraw.Image")));
            this.toolStripDDBtnNodesDraw.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDDBtnNodesDraw.Name = "toolStripDDBtnNodesDraw";
            this.toolStripDDBtnNodesDraw.Size = new System.Drawing.Size(29, 22);
            this.toolStripDDBtnNodesDraw.Text = "toolStripSplitButton1";
            this.toolStripDDBtnNodesDraw.DropDownOpened += new System.EventHandler(this.toolStripDDBtnNodesDraw_DropDownOpened);
            // 
            // tsiDrawDirect
            // 
            this.tsiDrawDirect.Name = "tsiDrawDirect";
            this.tsiDrawDirect.Size = new System.Drawing.Size(145, 22);
            this.tsiDrawDirect.Text = "Direct Draw";
            this.tsiDrawDirect.Click += new System.EventHandler(this.tsiDrawDirect_Click);
            // 
            // tsiDrawFlexi
            // 
            this.tsiDrawFlexi.Name = "tsiDrawFlexi";
            this.tsiDrawFlexi.Size = new System.Drawing.Size(145, 22);
            this.tsiDrawFlexi.Text = "Flexi Draw";
            this.tsiDrawFlexi.Click += new System.EventHandler(this.tsiDrawFlexi_Click);
            // 
            // tsiDrawFlexiExtended
            // 
            this.tsiDrawFlexiExtended.Name = "tsiDrawFlexiExtended";
            this.tsiDrawFlexiExtended.Size = new System.Drawing.Size(145, 22);
            this.tsiDrawFlexiExtended.Text = "Flexi 2(extended)";
            this.tsiDrawFlexiExtended.Click += new System.EventHandler(this.tsiDrawFlexiExtended_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(142, 6);
            // 
            // tsiDrawWideView
            // 
            this.tsiDrawWideView.Name = "tsiDrawWideView";
            this.tsiDrawWideView.Size = new System.Drawing.Size(145, 22);
            this.tsiDrawWideView.Text = "Wide View";
            this.tsiDrawWideView.Click += new System.EventHandler(this.tsiDrawWideView_Click);
            // 
            // toolStripDDBtnNodesConn
            // 
            this.toolStripDDBtnNodesConn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDDBtnNodesConn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiConnectorBranch,
            this.tsiConnectorDirect,
            this.tsiConnectorHook});
            this.toolStripDDBtnNodesConn.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDDBtnNodesConn.Image")));
            this.toolStripDDBtnNodesConn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDDBtnNodesConn.Name = "toolStripDDBtnNodesConn";
            this.toolStripDDBtnNodesConn.Size = new System.Drawing.Size(29, 22);
            this.toolStripDDBtnNodesConn.Text = "toolStripDDB";
            this.toolStripDDBtnNodesConn.DropDownOpened += new System.EventHandler(this.toolStripDDBtnNodesConn_DropDownOpened);
            // 
            // tsiConnectorBranch
            // 
            this.tsiConnectorBranch.Name = "tsiConnectorBranch";
            this.tsiConnectorBranch.Size = new System.Drawing.Size(107, 22);
            this.tsiConnectorBranch.Text = "Branch";
            this.tsiConnectorBranch.Click += new System.EventHandler(this.tsiConnectorBranch_Click);
            // 
            // tsiConnectorDirect
            // 
            this.tsiConnectorDirect.Name = "tsiConnectorDirect";
            this.tsiConnectorDirect.Size = new System.Drawing.Size(107, 22);
            this.tsiConnectorDirect.Text = "Direct";
            this.tsiConnectorDirect.Click += new System.EventHandler(this.tsiConnectorDirect_Click);
            // 
            // tsiConnectorHook
            // 
            this.tsiConnectorHook.Name = "tsiConnectorHook";
            this.tsiConnectorHook.Size = new System.Drawing.Size(107, 22);
            this.tsiConnectorHook.Text = "Hook";
            this.tsiConnectorHook.Click += new System.EventHandler(this.tsiConnectorHook_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tslblSearch
            // 
            this.tslblSearch.Name = "tslblSearch";
            this.tslblSearch.Size = new System.Drawing.Size(40, 22);
            this.tslblSearch.Text = "Search:";
            this.tslblSearch.Visible = false;
            // 
            // tstxtSearch
            // 
            this.tstxtSearch.Name = "tstxtSearch";
            this.tstxtSearch.Size = new System.Drawing.Size(100, 21);
            this.tstxtSearch.Text = StringTable.GetString(1336514145);
            this.tstxtSearch.ToolTipText = "Search content of Nodes";
            this.tstxtSearch.Enter += new System.EventHandler(this.tstxtSearch_Enter);
            this.tstxtSearch.TextChanged += new System.EventHandler(this.tstxtSearch_TextChanged);
            // 
            // tsbtnSearchDetails
            // 
            this.tsbtnSearchDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSearchDetails.Image = ImageResources.SearchDetailsClosedImage();
            this.tsbtnSearchDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSearchDetails.Name = "tsbtnSearchDetails";
            this.tsbtnSearchDetails.Size = new System.Drawing.Size(23, 20);
            this.tsbtnSearchDetails.Text = "...";
            this.tsbtnSearchDetails.Click += new System.EventHandler(this.tsbtnSearchDetails_Click);
            // 
            // tsbtnNext
            // 
            this.tsbtnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnNext.Image = ImageResources.NextImage();
            this.tsbtnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnNext.Name = "tsbtnNext";
            this.tsbtnNext.Size = new System.Drawing.Size(23, 20);
            this.tsbtnNext.Text = "Next";
            this.tsbtnNext.Visible = false;
            this.tsbtnNext.Click += new System.EventHandler(this.OnNextClick);
            // 
            // tslblIndex
            // 
            this.tslblIndex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tslblIndex.Name = "tslblIndex";
            this.tslblIndex.Size = new System.Drawing.Size(0, 0);
            this.tslblIndex.Visible = false;
            // 
            // tsbtnPrevious
            // 
            this.tsbtnPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnPrevious.Image = ImageResources.PreviousImage();
            this.tsbtnPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnPrevious.Name = "tsbtnPrevious";
            this.tsbtnPrevious.Size = new System.Drawing.Size(23, 20);
            this.tsbtnPrevious.Text = "Prev";
            this.tsbtnPrevious.Visible = false;
            this.tsbtnPrevious.Click += new System.EventHandler(this.OnPreviousClick);
            // 
            // tsbtnHighlightAll
            // 
            this.tsbtnHighlightAll.Image = ImageResources.HighlightAllImage();
            this.tsbtnHighlightAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnHighlightAll.Name = "tsbtnHighlightAll";
            this.tsbtnHighlightAll.Size = new System.Drawing.Size(23, 20);
            this.tsbtnHighlightAll.ToolTipText = "All Searched Nodes";
            this.tsbtnHighlightAll.Visible = false;
            this.tsbtnHighlightAll.Click += new System.EventHandler(this.OnHighlightAllClick);
            // 
            // tscmbSearchType
            // 
            this.tscmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbSearchType.Items.AddRange(new object[] {
            "General",
            "Regex",
            "Wildcard"});
            this.tscmbSearchType.Name = "tscmbSearchType";
            this.tscmbSearchType.Size = new System.Drawing.Size(121, 21);
            this.tscmbSearchType.ToolTipText = "General / Regex / Wildcard";
            this.tscmbSearchType.Visible = false;
            this.tscmbSearchType.SelectedIndexChanged += new System.EventHandler(this.tscmbSearchType_SelectedIndexChanged);
            // 
            // tsbtnMatchCase
            // 
            this.tsbtnMatchCase.CheckOnClick = true;
            this.tsbtnMatchCase.Image = ImageResources.MatchCaseOffImage();
            this.tsbtnMatchCase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnMatchCase.Name = "tsbtnMatchCase";
            this.tsbtnMatchCase.Size = new System.Drawing.Size(83, 20);
            this.tsbtnMatchCase.Text = "Match Case";
            this.tsbtnMatchCase.ToolTipText = "Match Case(aA)";
            this.tsbtnMatchCase.Visible = false;
            this.tsbtnMatchCase.CheckStateChanged += new System.EventHandler(this.tsbtnMatchCase_CheckStateChanged);
            // 
            // ctlStatusStrip
            // 
            this.ctlStatusStrip.Location = new System.Drawing.Point(0, 192);
            this.ctlStatusStrip.Name = "ctlStatusStrip";
            this.ctlStatusStrip.Size = new System.Drawing.Size(217, 22);
            this.ctlStatusStrip.TabIndex = 11;
            this.ctlStatusStrip.Text = "statusStrip1";
            this.ctlStatusStrip.Visible = false;
            this.ctlStatusStrip.VisibleChanged += new System.EventHandler(this.ctlStatusStrip_VisibleChanged);
            // 
            // ZoomSlider
            // 
            this.ZoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ZoomSlider.BackColor = System.Drawing.Color.YellowGreen;
            this.ZoomSlider.SetBarRoundSize(new System.Drawing.Size(8, 8));
            this.ZoomSlider.SetDrawFocusRectangle(false);
            this.ZoomSlider.SetLargeChange(5u);
            this.ZoomSlider.Location = new System.Drawing.Point(91, 198);
            this.ZoomSlider.Name = "clrslrZoom";
            this.ZoomSlider.Size = new System.Drawing.Size(92, 15);
            this.ZoomSlider.SetSmallChange(1u);
            this.ZoomSlider.TabIndex = 5;
            this.ZoomSlider.Text = "Zoom Bar";
            this.ZoomSlider.SetThumbInnerColor(System.Drawing.Color.Yellow);
            this.ZoomSlider.SetThumbOuterColor(System.Drawing.Color.Orange);
            this.ZoomSlider.SetThumbPenColor(System.Drawing.Color.Gold);
            this.ZoomSlider.SetThumbRoundSize(new System.Drawing.Size(8, 8));
            this.ZoomSlider.AddScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.ZoomSlider_Scroll));
            // 
            // btnResize
            // 
            this.btnResize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResize.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnResize.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 192, 192);
            this.btnResize.FlatAppearance.MouseOverBackColor = Color.Red;
            this.btnResize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResize.Location = new System.Drawing.Point(209, 206);
            this.btnResize.Name = "btnResize";
            this.btnResize.Size = new System.Drawing.Size(8, 8);
            this.btnResize.TabIndex = 13;
            this.btnResize.UseVisualStyleBackColor = false;
            this.btnResize.Visible = false;
            this.btnResize.MouseLeave += new System.EventHandler(this.btnResize_MouseLeave);
            this.btnResize.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnResize_MouseMove);
            this.btnResize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnResize_MouseDown);
            this.btnResize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnResize_MouseUp);
            // 
            // btnHome
            // 
            this.btnHome.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnHome.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHome.Image = ImageResources.HomeImage();
            this.btnHome.Location = new System.Drawing.Point(33, 56);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(29, 31);
            this.btnHome.TabIndex = 12;
            this.btnHome.UseVisualStyleBackColor = false;
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // btnPreview
            //
            this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPreview.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreview.Image = ImageResources.PreviewClosedImage();
            this.btnPreview.Location = new System.Drawing.Point(200, 197);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(17, 17);
            this.btnPreview.TabIndex = 7;
            this.btnPreview.UseVisualStyleBackColor = false;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);

            // 
            // TbtnFullScreen
            // 
            this.tbtnFullScreen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.tbtnFullScreen.BackColor = SystemColors.Control;
            this.tbtnFullScreen.SetEmbedded(false);
            this.tbtnFullScreen.Location = new System.Drawing.Point(200, 17);
            this.tbtnFullScreen.Name = "TbtnFullScreen";
            this.tbtnFullScreen.Size = new System.Drawing.Size(17, 17);
            this.tbtnFullScreen.TabIndex = 18;
            this.tbtnFullScreen.Click += new System.EventHandler(this.tbtnFullScreen_Click);
            // 
            // ctlToolStripTop
            // 
            this.ctlToolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ctlToolStripTop.Location = new System.Drawing.Point(0, 0);
            this.ctlToolStripTop.Name = "ctlToolStripTop";
            this.ctlToolStripTop.Size = new System.Drawing.Size(217, 25);
            this.ctlToolStripTop.TabIndex = 8;
            this.ctlToolStripTop.Text = "menuStrip1";
            this.ctlToolStripTop.Visible = false;
            this.ctlToolStripTop.VisibleChanged += new System.EventHandler(this.ctlStatusStrip_VisibleChanged);
            // 
            // ctlToolStripLeft
            //
            this.ctlToolStripLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctlToolStripLeft.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ctlToolStripLeft.Location = new System.Drawing.Point(0, 0);
            this.ctlToolStripLeft.Name = "ctlToolStripLeft";
            this.ctlToolStripLeft.Size = new System.Drawing.Size(32, 214);
            this.ctlToolStripLeft.TabIndex = 9;
            this.ctlToolStripLeft.Text = "menuStrip1";
            this.ctlToolStripLeft.Visible = false;
            this.ctlToolStripLeft.VisibleChanged += new System.EventHandler(this.ctlToolStripLeft_VisibleChanged);

            // 
            // HierarchyWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.tbtnFullScreen);
            this.Controls.Add(this.btnResize);
            this.Controls.Add(this.btnHome);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.llblUni);
            this.Controls.Add(this.ctlToolStripTop);
            this.Controls.Add(this.ctlToolStripLeft);
            this.Controls.Add(this.ctlToolStripMenu);
            this.Controls.Add(this.ctlStatusStrip);
            this.Controls.Add(this.ZoomSlider);
            this.Name = "HierarchyWin";
            this.Size = new System.Drawing.Size(217, 214);
            this.Load += new System.EventHandler(this.HierarchyWin_Load);
            this.Resize += new System.EventHandler(this.HierarchyWin_Resize);
            this.ctlToolStripMenu.ResumeLayout(false);
            this.ctlToolStripMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        internal ZoomSlider ZoomSlider;
        private System.Windows.Forms.LinkLabel llblUni;
        private System.Windows.Forms.ToolTip toolTip1;
        private HierarchyToolStrip ctlToolStripTop;
        private HierarchyToolStrip ctlToolStripLeft;

        internal System.Windows.Forms.Button btnHome;
        private System.Windows.Forms.Button btnResize;

        private HierarchyToolStrip ctlToolStripMenu;

        internal System.Windows.Forms.ToolStripButton tsiExpandAll;
        internal System.Windows.Forms.ToolStripButton tsiCollapseAll;

        private System.Windows.Forms.ToolStripDropDownButton toolStripDDBtnNodesDraw;

        private HierarchyStatusStrip ctlStatusStrip;

        private System.Windows.Forms.ToolStripMenuItem tsiDrawDirect;
        private System.Windows.Forms.ToolStripMenuItem tsiDrawFlexi;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDDBtnNodesConn;
        private System.Windows.Forms.ToolStripMenuItem tsiDrawFlexiExtended;
        private System.Windows.Forms.ToolStripMenuItem tsiConnectorBranch;
        private System.Windows.Forms.ToolStripMenuItem tsiConnectorDirect;
        private System.Windows.Forms.ToolStripButton tsiWideView;
        private System.Windows.Forms.ToolStripMenuItem tsiDrawWideView;
        private System.Windows.Forms.ToolStripMenuItem tsiConnectorHook;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripTextBox tstxtSearch;
        private System.Windows.Forms.ToolStripLabel tslblSearch;
        private System.Windows.Forms.ToolStripButton tsbtnSearchDetails;
        private System.Windows.Forms.ToolStripButton tsbtnNext;
        private System.Windows.Forms.ToolStripButton tsbtnPrevious;
        private System.Windows.Forms.ToolStripButton tsbtnHighlightAll;
        private System.Windows.Forms.ToolStripButton tsbtnMatchCase;
        private System.Windows.Forms.ToolStripComboBox tscmbSearchType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tslblIndex;
        internal ScalablePanel tbtnFullScreen;
        private System.Windows.Forms.Button btnPreview;

        private bool m_bPreviewVisible = true;
        private bool m_bFullScreenVisible = true;

        private int m_iPreviewPercent = 40;
        internal float m_fPreviewPercent = 0.4f;
    }
}
