/*
 * Draws a hierarchy chart that a ChartEngine lays out, and turns pointer input over it into node
 * events, hover effects, menus, expand and drill-down toggles, and drag-and-drop moves. OnPaint
 * renders the engine's chart into an off-screen bitmap shifted by the scroll position and copies
 * it to the control. NodeDataByHandle maps each drawn node's handle to its full-scale rectangle
 * and drives hit tests, hovers and drop targets. Mouse move grabs the screen under a node before
 * drawing its hover and paints that grab back when the pointer leaves. Mouse down selects nodes,
 * works their buttons and records a drag source, and mouse up drops it or finishes a scroll drag.
 * The inMouseMove and controlPainting flags stop re-entry while Application.DoEvents pumps
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZenviZo.Hierarchy;

/// <summary>
/// Each instance adds itself to Engine.HostedCharts in its constructor and removes itself in the
/// finalizer. Several methods reach the host window through Engine.HostedCharts[0] rather than
/// through HostWindow, so with several hosted charts they act on the first one's window.
/// </summary>
[DefaultProperty("Image"), ToolboxBitmap(typeof(HierarchyChart), "add")]
[DefaultEvent("heNodeClick")]
sealed internal class HierarchyChart: System.Windows.Forms.UserControl
{
  /// <summary>
  /// Engine keeps every chart it hosts in HostedCharts, so layout and settings changes made here
  /// show in all of them after RefreshChart.
  /// </summary>
  public ChartEngine Engine;
  public AppWindow Presenter;
  /// <summary>
  /// Display rectangle of the last node passed to DrawHover, with the slant shift, preview scale
  /// and scroll applied.
  /// </summary>
  private Rectangle scaledRect;
  /// <summary>
  /// Client rectangle of the hovered node at preview scale, without the slant shift. A width of 0
  /// means a repaint has wiped the hover, and TrackMouse and DrawHover check for that.
  /// </summary>
  private Rectangle hoverRect;
  /// <summary>
  /// Node whose hover is on screen. ClearHover restores the snapshot only while this is set, and
  /// PerformMouseClick builds its click arguments from it.
  /// </summary>
  private TreeNode nodeToPaint;
  public HierarchyWin HostWindow;
  /// <summary>
  /// Set by the mouse wheel and cleared by a scroll or a paint. While it is set, DrawHover records
  /// the node but draws nothing.
  /// </summary>
  public bool ScrollDirty;
  private static bool ocExport;
  /// <summary>
  /// Re-entry guard shared by PaintSnapshot and Redraw, so a DoEvents call inside one of them can't
  /// start another.
  /// </summary>
  private bool controlPainting;
  /// <summary>
  /// Screen grab of the hovered node plus a two-pixel border, used to paint the chart back when the
  /// hover goes away.
  /// </summary>
  public Bitmap Snapshot;
  /// <summary>
  /// Keyed by TreeNode.Handle.ToString(). Rectangles are full-scale chart coordinates, unscrolled;
  /// GetDisplayRect and GetScrolledRect turn them into client rectangles.
  /// </summary>
  public SortedList<string, DrawnNode> NodeDataByHandle;
  /// <summary>
  /// Looked up in DrawHover by the handle of a node's first sibling, or by the node's own handle
  /// for a root node.
  /// </summary>
  public SortedList<string, Font> PrimaryFonts;
  public SortedList<string, Font> SecondaryFonts;
  /// <summary>
  /// Non-zero draws the chart and maps hit tests at HostWindow.m_fPreviewPercent. A value of 1 also
  /// sets that scale on the engine in DrawHover.
  /// </summary>
  public int PreviewMode;
  public int PreviewDepth;
  public Pen ConnectorPen;
  private bool clickHandled;
  /// <summary>
  /// Subscriber lists built by the Add and Remove methods below and invoked from the mouse and
  /// paint handlers.
  /// </summary>
  private HierarchyEventHandler nodeClickHandler;
  private HierarchyEventHandler chartClickHandler;
  private MouseEventHandler chartMouseDownHandler;
  private MouseEventHandler chartMouseUpHandler;
  private HierarchyEventHandler nodeEnterHandler;
  private HierarchyEventHandler nodeLeaveHandler;
  private HierarchyEventHandler nodeItemEnterHandler;
  private HierarchyEventHandler nodeItemLeaveHandler;
  private HierarchyEventHandler nodeExpandCollapseHandler;
  private HierarchyPaintEventHandler chartPaintHandler;
  private HierarchyDragDropEventHandler nodeDragDropHandler;
  private HierarchyDragDropCompletedEventHandler nodeDragDropCompletedHandler;
  /// <summary>
  /// True from a mouse down that hit no node or button until mouse up. While it stays true, moving
  /// with a button held drags the view.
  /// </summary>
  private bool isMouseDown;
  private Point mouseDownLocation;
  /// <summary>
  /// Scroll offset at mouse down, stored as positive values, the negation of AutoScrollPosition.
  /// </summary>
  private Point scrollAtMouseDown;
  /// <summary>
  /// Set while TrackMouse runs, so a move delivered during its DoEvents calls is dropped.
  /// </summary>
  private bool inMouseMove;
  /// <summary>
  /// Drag source recorded by mouse down when AllowDragDrop is on. PerformNodeDrop consumes it and
  /// clears it on every mouse up.
  /// </summary>
  private HierarchyEventArgs dragArgs;
  /// <summary>
  /// Hit of the node now under the pointer, or null when the pointer is over empty chart.
  /// </summary>
  private HierarchyEventArgs hoverArgs;
  private System.ComponentModel.IContainer components;
  private ImageList ImageList;
  private ImageList ImageListHot;
  private ImageList Tools_List;
  /// <summary>
  /// Hidden button that ScrollNodeIntoView moves over a node so that ScrollControlIntoView scrolls
  /// to it.
  /// </summary>
  private System.Windows.Forms.Button FullSize;
  internal HierarchyMenuStrip ChartMenu;
  private ToolStripMenuItem popExpandAll;
  private ToolStripMenuItem popCollapseAll;
  private System.Windows.Forms.Button PageUp;
  private System.Windows.Forms.Button PageDown;
  private ToolStripSeparator toolStripSeparator1;
  private ToolStripMenuItem popChartLayout;
  private ToolStripMenuItem popConnectorType;
  private ToolStripMenuItem popLayoutDirectDraw;
  private ToolStripMenuItem popLayoutFlexiDraw;
  private ToolStripMenuItem popLayoutFlexiExtended;
  private ToolStripMenuItem popConnectorBranch;
  private ToolStripMenuItem popConnectorDirect;
  private ToolStripMenuItem popLayoutCompact;
  private ToolStripMenuItem popConnectorHook;
  private ToolStripSeparator toolStripSeparator2;
  /// <summary>
  /// Each step above 1 adds 50 pixels to the scrollable width and height in hcControlPaint.
  /// </summary>
  private int zoomLevel = 1;
  public HierarchyMenuStrip BlankMenu = new HierarchyMenuStrip();
  public HierarchyMenuStrip NodeMenu = new HierarchyMenuStrip();
  /// <summary>
  /// Hand cursor while over a node; the hand-down cursor below is used while a button is held. Both
  /// are loaded from resources stored beside the HierarchyWin type.
  /// </summary>
  private Cursor handCursor = new Cursor(typeof(HierarchyWin), StringTable.GetString(1336512247));
  private Cursor handDownCursor = new Cursor(typeof(HierarchyWin), StringTable.GetString(1336512220));
  /// <summary>
  /// Arguments of the last mouse down. PerformMouseDown sets this to null before testing nodes and
  /// then refills it.
  /// </summary>
  public HierarchyEventArgs CurrentArgs = new HierarchyEventArgs((TreeNode)null);

  /// <summary>
  /// The fields are set before InitializeComponent, so handlers wired there can already use Engine
  /// and HostWindow.
  /// </summary>
  public HierarchyChart(HierarchyWin hostWindow, ChartEngine engine, AppWindow presenter)
  {
    HostWindow = hostWindow;
    Engine = engine;
    Presenter = presenter;
    InitializeComponent();
    MouseWheel += new MouseEventHandler(this.HierarchyChart_MouseWheel);
    Engine.HostedCharts.Add(this);
  }

  /// <summary>
  /// Left empty so the background is not erased before each paint. The bitmap that hcControlPaint
  /// draws covers the whole client area.
  /// </summary>
  protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
  {
  }

  /// <summary>
  /// Runs on the finalizer thread and takes this chart out of the engine's list of hosted charts.
  /// </summary>
  ~HierarchyChart()
  {
    Engine.HostedCharts.Remove(this);
  }

  /// <summary>
  /// Turns wheel notches into zoom steps, keeps them within the zoom bounds, passes the level to
  /// the host's slider, and blocks hover drawing until the next scroll or paint.
  /// </summary>
  private void HierarchyChart_MouseWheel(object sender, MouseEventArgs e)
  {
    // A chart that isn't scrollable ignores the wheel completely, zoom included.
    if (Engine.Scrollable == false)
      return;

    Cursor.Current = Cursors.SizeAll;

    // Integer division: with the usual 120 per notch, a delta of -240 gives -2, and a partial
    // delta under one notch gives 0.
    int iDelta = e.Delta / SystemInformation.MouseWheelScrollDelta;

    // The scale is held between ChartDefaults.MinimumZoom and ChartDefaults.MaximumZoom; when it
    // already sits on a bound and the wheel pushes further out, the method returns before touching
    // the slider or marking the scroll dirty.
    if(this.zoomLevel == ChartDefaults.MinimumZoom && iDelta <= -1 || zoomLevel == ChartDefaults.MaximumZoom && iDelta >= 1)
      return;

    // A jump of several notches can overshoot a bound, so the level is clamped after it is added.
    this.zoomLevel += iDelta;

    if(this.zoomLevel < ChartDefaults.MinimumZoom) this.zoomLevel = ChartDefaults.MinimumZoom;
    if (this.zoomLevel > ChartDefaults.MaximumZoom) this.zoomLevel = ChartDefaults.MaximumZoom;

    HostWindow.SetSliderValue(zoomLevel);

    // While ScrollDirty is set, DrawHover computes the node rectangles and then returns without
    // drawing the hover.
    ScrollDirty = true;
  }

  /// <summary>
  /// A scroll moves the nodes under the hover, so the chart is drawn afresh and hover drawing
  /// resumes.
  /// </summary>
  private void onScroll(object sender, ScrollEventArgs se)
  {
    ScrollDirty = false;
    this.Invalidate();
  }

  /// <summary>
  /// Scrolls until the node in args is visible, with a margin that depends on the engine's zoom
  /// scale. The node must be in NodeDataByHandle.
  /// </summary>
  public void ScrollNodeIntoView(ref HierarchyChart chart, ref HierarchyEventArgs args)
  {
    if (NodeDataByHandle.Count == 0)
      return;

    //ajusting the rect
    Rectangle rect = this.GetDisplayRect(NodeDataByHandle[args.Node.Handle.ToString()].Rect);
    // Grows each side by (1 - ZoomScale) times the size. With ZoomScale 0.8, a 100-wide rectangle
    // gains 20 on each side and becomes 140 wide. A scale above 1 shrinks it instead.
    rect.Inflate((int)((1f - Engine.ZoomScale)*rect.Width), (int)((1f - Engine.ZoomScale)* rect.Height));

    FullSize.Left   = rect.Left;
    FullSize.Top    = rect.Top;
    FullSize.Width  = rect.Width;
    FullSize.Height = rect.Height;

    // The hidden button now covers the widened node area, so scrolling it into view scrolls the
    // node into view.
    this.ScrollControlIntoView(this.FullSize);
  }

  /// <summary>
  /// Grabs the screen under the node in args, so ClearHover and PaintSnapshot can paint the
  /// undecorated chart back later.
  /// </summary>
  public void CaptureNodeSnapshot(ref HierarchyEventArgs args)
  {
    DrawnNode hdata;
    try
    {
      hdata = NodeDataByHandle[args.Node.Handle.ToString()];
    }
    catch (Exception)
    {
      Engine.RefreshChart();
      return;
    }

    // No slant shift is applied here, unlike GetDisplayRect, so the grab lines up with hoverRect.
    Rectangle rec = GetScrolledRect(hdata.Rect);

    hoverRect = rec;
    // The snapshot covers two pixels past the node on every side, matching the inflate in
    // ClearHover, so the restored image also covers the hover frame.
    rec.Inflate(2, 2);

    Point screenPoint = new Point(rec.X, rec.Y);
    // CopyFromScreen takes screen coordinates, so the client corner is converted first.
    screenPoint = this.PointToScreen(screenPoint);

    // Only the first capture is kept; the bitmap stays until ClearHover sets it back to null, so
    // a later hover over another node reuses the same image.
    if (Snapshot == null)
    {
      Snapshot = new Bitmap(rec.Width, rec.Height);
      using (Graphics g = Graphics.FromImage(Snapshot))
      {
        g.CopyFromScreen(screenPoint, Point.Empty, rec.Size);
      }
    }
  }

  /// <summary>
  /// Draws the hover for the node in args straight onto the control, outside the paint cycle, so
  /// the next repaint removes it. With isRepaint true, hoverRect is kept from the earlier call.
  /// </summary>
  public void DrawHover(ref HierarchyChart chart, ref HierarchyEventArgs args, bool isRepaint)
  {
    DrawnNode hdata;
    // A lookup failure refreshes the chart and draws nothing. An empty table also draws nothing,
    // but without the refresh.
    try
    {
      if (NodeDataByHandle.Count == 0)
        return;
      hdata = NodeDataByHandle[args.Node.Handle.ToString()];
    }
    catch (Exception)
    {
      Engine.RefreshChart();
      return;
    }

    Rectangle rect = GetScrolledRect(hdata.Rect);
    TreeNode node = args.Node;
    // The node and its scaled rectangle are recorded even when drawing is skipped, so ClearHover
    // and PerformMouseClick still see the current node.
    this.nodeToPaint = node;
    scaledRect = GetDisplayRect(hdata.Rect);

    if (ScrollDirty)
      return;

    // When the item within the same node changes, TrackMouse passes isRepaint true so the hover
    // rectangle stays as it was first captured.
    if (!isRepaint)
      hoverRect = rect;

    // A preview mode of 1 draws at the host's preview percentage, and any other value at full
    // size. The item and highlight calls below use the percentage whenever the mode is non-zero.
    if (this.PreviewMode == 1)
      this.Engine.SetPreviewScale(HostWindow.m_fPreviewPercent);
    else
      this.Engine.SetPreviewScale(1f);

    Graphics g = this.CreateGraphics();

    g.SmoothingMode = SmoothingMode.AntiAlias;

    // Item indexes above 1 come from the bottom-area and middle-line tests in HitTestItem. That
    // item is drawn again over the node.
    if (Engine.UseItemHitTest && args.NodeItemIndex > 1)
    {
      Rectangle itemRect = hoverRect;
      // Shifts the item rectangle one pixel up, and also one pixel left for top-to-bottom and for
      // any orientation not named below.
      if (Engine.Orientation == OrientationType.TopToBottom)
      {
        itemRect.Y = itemRect.Y - 1;
        itemRect.X = itemRect.X - 1;
      }
      else if (Engine.Orientation == OrientationType.BottomToTop)
      {
        itemRect.Y = itemRect.Y - 1;
      }
      else if (Engine.Orientation == OrientationType.LeftToRight)
      {
        itemRect.Y = itemRect.Y - 1;
      }
      else
      {
        itemRect.Y = itemRect.Y - 1;
        itemRect.X = itemRect.X - 1;
      }

      string fontKey;
      if (node.Parent != null)
        fontKey = node.Parent.Nodes[0].Handle.ToString();
      else
        fontKey = node.Handle.ToString();

      Font primaryFont = null;
      Font secondaryFont = null;
      // In compact layout both fonts stay null whatever the font tables hold.
      if (!Engine.CompactLayout)
      {
        if (PrimaryFonts.ContainsKey(fontKey))
          primaryFont = PrimaryFonts[fontKey];
        if (SecondaryFonts.ContainsKey(fontKey))
          secondaryFont = SecondaryFonts[fontKey];
      }

      string itemText;
      Engine.DrawNodeItem(ref g, ref node, itemRect, out itemText, args.NodeItemIndex, false,
        PreviewMode != 0 ? HostWindow.m_fPreviewPercent : 1f, ref primaryFont, ref secondaryFont);
    }

    // A frame or fill highlight ends the method, so the transparency overlay below runs only when
    // both are off.
    if (Engine.ShowHoverFrame || Engine.ShowHoverFill)
    {
      Engine.DrawHighlight(ref g, ref hoverRect, ref ConnectorPen, node.Level,
        PreviewMode != 0 ? HostWindow.m_fPreviewPercent : 1f, !isRepaint);
      g.Dispose();
      return;
    }

    // Copies the screen under the hover and draws it back through ApplyTransparency. A zero width
    // would make the Bitmap constructor throw, which is why the width is checked.
    if (Engine.HoverTransparency > 0 && hoverRect.Width > 0)
    {
      Point screenPoint = new Point(hoverRect.X, hoverRect.Y);
      screenPoint = this.PointToScreen(screenPoint);
      Bitmap screenGrab = new Bitmap(hoverRect.Width, hoverRect.Height);
      using (Graphics gfx = Graphics.FromImage(screenGrab))
      {
        gfx.CopyFromScreen(screenPoint, Point.Empty, hoverRect.Size);
      }
      using (Image faded = ChartEngine.ApplyTransparency(screenGrab, Engine.HoverTransparency))
        g.DrawImage(faded, hoverRect);
      screenGrab.Dispose();
    }
    // A control's graphics is freed here, on the thread that drew, never by the finalizer.
    g.Dispose();
  }

  /// <summary>
  /// Paints the snapshot back over the hover area if a hover is drawn, then drops the snapshot in
  /// any case so the next hover captures a fresh one.
  /// </summary>
  public void ClearHover(ref HierarchyChart chart, ref HierarchyEventArgs args)
  {
    if (this.nodeToPaint != null)
    {
      Graphics g = this.CreateGraphics();

      g.SmoothingMode = SmoothingMode.AntiAlias;

      Rectangle rect = hoverRect;
      rect.Inflate(2, 2);

      this.PaintSnapshot(ref g, ref rect);
      g.Dispose();

      // Pending messages are pumped here, so other handlers may run before nodeToPaint is
      // cleared.
      Application.DoEvents();

      nodeToPaint = null;
    }
    if (Snapshot != null)
      Snapshot.Dispose();
    Snapshot = null;
  }

  /// <summary>
  /// Draws a red frame that is reversed on screen, so drawing the same rectangle twice removes it.
  /// DrawReversibleFrame works in screen coordinates, hence the conversion.
  /// </summary>
  private void DrawRedFrame(Rectangle rec)
  {
    Point screenPoint = base.PointToScreen(new Point(rec.X, rec.Y));
    rec.X = screenPoint.X;
    rec.Y = screenPoint.Y;
    ControlPaint.DrawReversibleFrame(rec, Color.Red, FrameStyle.Thick);
  }

  /// <summary>
  /// Sets the level without the clamping the wheel applies and redraws through the engine.
  /// </summary>
  public void SetZoomLevel(int level)
  {
    this.zoomLevel = level;
    this.Engine.RefreshChart();
  }

  /// <summary>
  /// Returns the full-scale, unscrolled rectangle of the first node with the given Name in key
  /// order, or an empty rectangle when none matches or the table is null.
  /// </summary>
  public Rectangle GetNodeBounds(string name)
  {
    Rectangle rec = new Rectangle();
    if(NodeDataByHandle != null)
    {
      foreach (DrawnNode hdata in NodeDataByHandle.Values)
      {
        if(hdata.Node.Name == name)
        {
          rec = hdata.Rect;
          break;
        }
      }
    }
    return rec;
  }

  /// <summary>
  /// Each Add and Remove pair locks on this instance. Delegate.Combine with a null list returns the
  /// new handler, and Delegate.Remove returns null once the last handler goes.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeClickHandler(HierarchyEventHandler handler)
  {
    nodeClickHandler = (HierarchyEventHandler)Delegate.Combine(nodeClickHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeClickHandler(HierarchyEventHandler handler)
  {
    nodeClickHandler = (HierarchyEventHandler)Delegate.Remove(nodeClickHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddChartClickHandler(HierarchyEventHandler handler)
  {
    chartClickHandler = (HierarchyEventHandler)Delegate.Combine(chartClickHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveChartClickHandler(HierarchyEventHandler handler)
  {
    chartClickHandler = (HierarchyEventHandler)Delegate.Remove(chartClickHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddChartMouseDownHandler(MouseEventHandler handler)
  {
    chartMouseDownHandler = (MouseEventHandler)Delegate.Combine(chartMouseDownHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveChartMouseDownHandler(MouseEventHandler handler)
  {
    chartMouseDownHandler = (MouseEventHandler)Delegate.Remove(chartMouseDownHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddChartMouseUpHandler(MouseEventHandler handler)
  {
    chartMouseUpHandler = (MouseEventHandler)Delegate.Combine(chartMouseUpHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveChartMouseUpHandler(MouseEventHandler handler)
  {
    chartMouseUpHandler = (MouseEventHandler)Delegate.Remove(chartMouseUpHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeEnterHandler(HierarchyEventHandler handler)
  {
    nodeEnterHandler = (HierarchyEventHandler)Delegate.Combine(nodeEnterHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeEnterHandler(HierarchyEventHandler handler)
  {
    nodeEnterHandler = (HierarchyEventHandler)Delegate.Remove(nodeEnterHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeLeaveHandler(HierarchyEventHandler handler)
  {
    nodeLeaveHandler = (HierarchyEventHandler)Delegate.Combine(nodeLeaveHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeLeaveHandler(HierarchyEventHandler handler)
  {
    nodeLeaveHandler = (HierarchyEventHandler)Delegate.Remove(nodeLeaveHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeItemEnterHandler(HierarchyEventHandler handler)
  {
    nodeItemEnterHandler = (HierarchyEventHandler)Delegate.Combine(nodeItemEnterHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeItemEnterHandler(HierarchyEventHandler handler)
  {
    nodeItemEnterHandler = (HierarchyEventHandler)Delegate.Remove(nodeItemEnterHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeItemLeaveHandler(HierarchyEventHandler handler)
  {
    nodeItemLeaveHandler = (HierarchyEventHandler)Delegate.Combine(nodeItemLeaveHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeItemLeaveHandler(HierarchyEventHandler handler)
  {
    nodeItemLeaveHandler = (HierarchyEventHandler)Delegate.Remove(nodeItemLeaveHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeExpandCollapseHandler(HierarchyEventHandler handler)
  {
    nodeExpandCollapseHandler = (HierarchyEventHandler)Delegate.Combine(nodeExpandCollapseHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeExpandCollapseHandler(HierarchyEventHandler handler)
  {
    nodeExpandCollapseHandler = (HierarchyEventHandler)Delegate.Remove(nodeExpandCollapseHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddChartPaintHandler(HierarchyPaintEventHandler handler)
  {
    chartPaintHandler = (HierarchyPaintEventHandler)Delegate.Combine(chartPaintHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveChartPaintHandler(HierarchyPaintEventHandler handler)
  {
    chartPaintHandler = (HierarchyPaintEventHandler)Delegate.Remove(chartPaintHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeDragDropHandler(HierarchyDragDropEventHandler handler)
  {
    nodeDragDropHandler = (HierarchyDragDropEventHandler)Delegate.Combine(nodeDragDropHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeDragDropHandler(HierarchyDragDropEventHandler handler)
  {
    nodeDragDropHandler = (HierarchyDragDropEventHandler)Delegate.Remove(nodeDragDropHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddNodeDragDropCompletedHandler(HierarchyDragDropCompletedEventHandler handler)
  {
    nodeDragDropCompletedHandler = (HierarchyDragDropCompletedEventHandler)Delegate.Combine(nodeDragDropCompletedHandler, handler);
  }
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveNodeDragDropCompletedHandler(HierarchyDragDropCompletedEventHandler handler)
  {
    nodeDragDropCompletedHandler = (HierarchyDragDropCompletedEventHandler)Delegate.Remove(nodeDragDropCompletedHandler, handler);
  }

  /// <summary>
  /// The home button shows only while a drill-down has pushed at least one view onto the navigation
  /// stack.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
    HostWindow.btnHome.Visible= (this.Engine.NavigationStack != null
      && this.Engine.NavigationStack.Count>0);

    // Zeroing the hover size and dropping the snapshot means a repaint over the hover area wipes
    // the hover state, and the transparency overlay in DrawHover skips until the hover rectangle is
    // set again; a paint clipped elsewhere (a hidden tooltip's strip) leaves the hover drawn. The
    // repainted chart is in step with the scroll, so hover drawing resumes.
    Rectangle hover = hoverRect;
    hover.Inflate(2, 2);
    if (e.ClipRectangle.IntersectsWith(hover))
    {
      hoverRect.Width = 0;
      hoverRect.Height = 0;
      if (Snapshot != null)
        Snapshot.Dispose();
      Snapshot = null;
    }
    // A full paint puts the chart back in step with the scroll, so hover drawing may resume.
    ScrollDirty = false;
    Engine.PreviewMode = PreviewMode;

    this.hcControlPaint(e, PreviewMode);
  }

  /// <summary>
  /// Renders the chart into a bitmap the size of the scrollable area and copies it onto the paint
  /// surface. With a preview mode, it also passes the engine's preview scale back to the host.
  /// </summary>
  public void hcControlPaint(PaintEventArgs e, int previewMode)
  {
    // A zero width or height would make the Bitmap constructor fail, so nothing is drawn.
    if (this.Width == 0 || this.Height == 0)
      return;
    // With an 800 by 600 control and zoomLevel 3, the scrollable area becomes 900 by 700.
    int nWidth = this.Width + (zoomLevel - 1) * 50;
    int nHeight = this.Height + (zoomLevel - 1) * 50;

    // Set the size of the "virtual screen", in other words, the area on which is possible to scroll
    this.AutoScrollMinSize = new System.Drawing.Size(nWidth, nHeight);

    // Create auxiliar bitmap where is possible to draw employing normal coordinate system
    Bitmap bmpAuxDrawingArea = new Bitmap(nWidth + 1, nHeight + 1);
    Graphics gfxAuxiliarArea = Graphics.FromImage(bmpAuxDrawingArea);
    gfxAuxiliarArea.SmoothingMode = SmoothingMode.AntiAlias;
    // AutoScrollPosition is zero or negative, so this translation moves the chart up and left by
    // the scrolled amount.
    Matrix position = new Matrix(1.0f, 0.0f, 0.0f, 1.0f, this.AutoScrollPosition.X, this.AutoScrollPosition.Y);

    Engine.PaintChart(ref gfxAuxiliarArea, ref position, nWidth, nHeight, previewMode);
    // A preview is drawn at the scale that fits the chart into it; hover and hit tests take it from here.
    if (previewMode != 0)
      HostWindow.m_fPreviewPercent = Engine.previewScale;

    // Draw the user custom content into auxiliar graphic
    if (chartPaintHandler != null)
      chartPaintHandler(HostWindow, e.ClipRectangle, gfxAuxiliarArea);

    // The bitmap is one pixel larger each way and drawn at -1,-1, so it covers the client area
    // right to the far edges.
    e.Graphics.DrawImageUnscaled(bmpAuxDrawingArea, -1, -1);

    // Every GDI object created for this paint is freed before returning.
    gfxAuxiliarArea.Dispose();
    bmpAuxDrawingArea.Dispose();
    position.Dispose();
  }

  /// <summary>
  /// A size change alters the scrollable area that hcControlPaint works out, so the chart is
  /// refreshed.
  /// </summary>
  private void HierarchyChart_Resize(object sender, System.EventArgs e)
  {
    Engine.RefreshChart();
  }

  /// <summary>
  /// A drag on empty chart scrolls the view as mouse up will leave it. Over the nodes it raises
  /// node and item enter and leave, draws the hover, shows the tooltips and uses the hand cursors.
  /// </summary>
  private void onMouseMove(object sender, MouseEventArgs e)
  {
    // A move that arrives while ClearHover or PaintSnapshot pump messages is left out, so one
    // hover change is finished before the next begins.
    if (inMouseMove)
      return;
    inMouseMove = true;
    try
    {
      TrackMouse(e);
    }
    finally
    {
      inMouseMove = false;
    }
  }

  /// <summary>
  /// Either drags the view, or works out which node is under the pointer and raises leave, enter
  /// and item-change events in that order, keeping the hover, cursor and tooltips in step.
  /// </summary>
  private void TrackMouse(MouseEventArgs e)
  {
    // A move with a button held after a mouse down on empty chart follows the pointer. Starting at
    // scroll 100 with x pressed at 300, a move to 250 gives 100 + 300 - 250 = 150.
    if (isMouseDown && e.Button != MouseButtons.None)
    {
      Cursor = Cursors.SizeAll;
      this.AutoScrollPosition = new Point(scrollAtMouseDown.X + mouseDownLocation.X - e.X, scrollAtMouseDown.Y + mouseDownLocation.Y - e.Y);
      return;
    }

    HierarchyChart chart = this;
    HierarchyEventArgs hit = HitTestNode(ref e);
    if (hoverArgs != null && (hit == null || hit.Node != hoverArgs.Node))
    {
      // Cleared first, as ClearHover pumps messages and a nested move must not leave it again.
      HierarchyEventArgs left = hoverArgs;
      hoverArgs = null;
      if (left.NodeItemIndex >= 0)
        nodeItemLeaveHandler(HostWindow, left);
      nodeLeaveHandler(HostWindow, left);
      // After a repaint the snapshot is out of date and the hover is already gone.
      if (hoverRect.Width == 0 && Snapshot != null)
      {
        Snapshot.Dispose();
        Snapshot = null;
      }
      ClearHover(ref chart, ref left);
      // Moving straight onto another node hides every tooltip. Moving onto empty chart keeps those
      // set to ShowAlways.
      HideToolTips(hit != null);
    }

    if (hit == null)
    {
      // The engine's cursor is used when set, otherwise the default one.
      Cursor = Engine.ChartCursor ?? Cursors.Default;
      return;
    }
    Cursor = e.Button == MouseButtons.None ? handCursor : handDownCursor;

    // Entering a node: the screen is grabbed before the hover is drawn, so the snapshot holds the
    // plain chart, and the enter events fire after the hover is drawn.
    if (hoverArgs == null)
    {
      hoverArgs = hit;
      CaptureNodeSnapshot(ref hit);
      DrawHover(ref chart, ref hit, false);
      nodeEnterHandler(HostWindow, hit);
      if (hit.NodeItemIndex >= 0)
        nodeItemEnterHandler(HostWindow, hit);
      ShowToolTips();
    }
    else if (hoverRect.Width == 0)
    {
      // A repaint wiped the hover, so it is taken again from the fresh chart.
      hoverArgs = hit;
      if (Snapshot != null)
        Snapshot.Dispose();
      Snapshot = null;
      CaptureNodeSnapshot(ref hit);
      DrawHover(ref chart, ref hit, false);
    }
    else if (hit.NodeItemIndex != hoverArgs.NodeItemIndex)
    {
      if (hoverArgs.NodeItemIndex >= 0)
        nodeItemLeaveHandler(HostWindow, hoverArgs);
      hoverArgs = hit;
      Rectangle rect = hoverRect;
      rect.Inflate(2, 2);
      using (Graphics g = this.CreateGraphics())
      {
        Graphics gfx = g;
        PaintSnapshot(ref gfx, ref rect);
      }
      DrawHover(ref chart, ref hit, true);
      if (hit.NodeItemIndex >= 0)
        nodeItemEnterHandler(HostWindow, hit);
    }
  }

  /// <summary>
  /// Shows the tooltips that are switched on for the node under the pointer, below the node.
  /// </summary>
  internal void ShowToolTips()
  {
    if (hoverArgs == null)
      return;
    ToolTipSettings tips = HostWindow.GetToolTipSettings();
    TreeNode node = hoverArgs.Node;
    // Tooltips open at the hovered node's bottom-left corner, in client coordinates. The form
    // tooltip converts that point to screen coordinates.
    Point at = new Point(hoverArgs.NodeArea.Left, hoverArgs.NodeArea.Bottom);

    if (Engine.ShowNormalToolTip)
      tips.normalToolTip.toolTipControl.Show(string.IsNullOrEmpty(node.ToolTipText) ? node.Text : node.ToolTipText, this, at);

    if (Engine.ShowNodeToolTip)
    {
      TooltipStyle style = tips.nodeToolTip.style;
      Bitmap picture;
      // A new picture of the node is drawn at the style's size, and the previous one is disposed
      // before being replaced.
      Engine.DrawNodePicture(out picture, style.GetSize().Width, style.GetSize().Height, ref node);
      if (style.NodePicture != null)
        style.NodePicture.Dispose();
      style.NodePicture = picture;
      style.Show(node.Text, this, at);
    }

    ToolTipForm form = tips.formToolTip.Form;
    if (tips.formToolTip.Show && form != null)
    {
      form.StartPosition = FormStartPosition.Manual;
      form.Location = this.PointToScreen(at);
      form.Show();
    }
  }

  /// <summary>
  /// Hides every tooltip, or with all false only those not set to stay until another node.
  /// </summary>
  private void HideToolTips(bool all)
  {
    ToolTipSettings tips = HostWindow.GetToolTipSettings();
    if (all || !tips.normalToolTip.ShowAlways)
      tips.normalToolTip.toolTipControl.Hide(this);
    if (all || !tips.nodeToolTip.ShowAlways)
      tips.nodeToolTip.style.Hide(this);
    if (tips.formToolTip.Form != null && (all || !tips.formToolTip.ShowAlways))
      tips.formToolTip.Form.Hide();
  }

  /// <summary>
  /// A click on the hovered node: mouse down has already raised the node click and refreshed the
  /// chart, so the tooltips go and the hover is drawn again on the new chart. False when the click
  /// was not on a node.
  /// </summary>
  private bool onNodeClick(ref HierarchyEventArgs args, ref MouseEventArgs e, bool fromMouseClick)
  {
    // Node-less arguments, such as a click with no hover recorded, return false and change
    // nothing.
    bool blnResult = false;
    if (args.Node == null)
      return blnResult;

    HideToolTips(true);
    // Redraw pumps messages and repaints, which wipes the old hover, so a fresh snapshot and hover
    // follow.
    Redraw();
    HierarchyChart chart = this;
    if (Snapshot != null)
      Snapshot.Dispose();
    Snapshot = null;
    CaptureNodeSnapshot(ref args);
    DrawHover(ref chart, ref args, false);
    blnResult = true;
    return blnResult;
  }

  /// <summary>
  /// Fires after mouse down and mouse up. It uses the last hovered node and hoverRect rather than
  /// testing the click point, and passes item index 0.
  /// </summary>
  private void PerformMouseClick(object sender, MouseEventArgs e)
  {
    HierarchyEventArgs args = new HierarchyEventArgs(this.nodeToPaint, this.hoverRect, e, 0);
    this.onNodeClick(ref args, ref e, true);
    clickHandled = true;
  }

  /// <summary>
  /// Pumps pending messages before drawing, so a paint still queued is handled first and doesn't
  /// land on top of the restored image. A nested call returns without drawing.
  /// </summary>
  public void PaintSnapshot(ref Graphics g, ref Rectangle rect)
  {
    if (controlPainting)
      return;

    controlPainting = true;
    Application.DoEvents();
    controlPainting = false;

    if (Snapshot != null)
      g.DrawImage(Snapshot, rect);
  }

  /// <summary>
  /// DoEvents lets queued input and paints finish, and Refresh then invalidates and repaints the
  /// control at once.
  /// </summary>
  public void Redraw()
  {
    if (controlPainting)
      return;

    controlPainting = true;
    Application.DoEvents();
    this.Refresh();
    controlPainting = false;
  }

  /// <summary>
  /// Hit-tests the press against each node's body and then its buttons, in key order. It selects,
  /// toggles or drills down, opens the matching menu, and raises node click, expand/collapse or
  /// chart click.
  /// </summary>
  private void PerformMouseDown(object sender, MouseEventArgs e)
  {
    // Mouse-down listeners are called before any hit test.
    if (chartMouseDownHandler != null)
      chartMouseDownHandler(sender, e);
    // A click's own mouse up can run inside the DoEvents below, so an older drag source goes now.
    this.dragArgs = null;
    isMouseDown = true;
    mouseDownLocation = e.Location;
    scrollAtMouseDown = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);

    // With no nodes drawn, only the blank menu can open. isMouseDown stays true, so a drag still
    // scrolls the view.
    if (NodeDataByHandle == null || NodeDataByHandle.Count == 0)
    {
      Point mousePt = this.PointToScreen(e.Location);
      if (BlankMenu != null && BlankMenu.Items.Count > 0 && BlankMenu.Button4MouseAction == e.Button && BlankMenu.AvailableOnChart)
        BlankMenu.Show(mousePt.X, mousePt.Y);
      return;
    }

    this.CurrentArgs = null;
    bool blnProcessed = false;

    // Edges are excluded: a point exactly on a node's border hits neither the node nor its button
    // test.
    foreach (DrawnNode hdata in NodeDataByHandle.Values)
    {
      Rectangle rectNode = this.GetDisplayRect(hdata.Rect);
      if ((e.X > rectNode.Left) && (e.X < rectNode.Right) && (e.Y > rectNode.Top) && (e.Y < rectNode.Bottom))
      {
        // A press on a node cancels the drag-to-scroll, so mouse up leaves the view where it is.
        this.isMouseDown = false;
        this.CurrentArgs = new HierarchyEventArgs(hdata.Node, rectNode, e, 0);

        this.Engine.SelectNode(this, ref this.CurrentArgs);

        Point mousePt = this.PointToScreen(e.Location);

        // The node menu takes priority when it has items and matches the button. The chart menu is
        // the fallback, and its check states are refreshed first.
        if (NodeMenu != null && NodeMenu.Items.Count > 0 && NodeMenu.Button4MouseAction == e.Button && NodeMenu.AvailableOnChart)
          NodeMenu.Show(mousePt.X, mousePt.Y);
        else if (ChartMenu.Button4MouseAction == e.Button && ChartMenu.AvailableOnChart)
        {
          this.UpdateMenuState();
          ChartMenu.Show(mousePt.X, mousePt.Y);
        }

        int itemIndex;
        if (this.Engine.UseItemHitTest)
          itemIndex = this.HitTestItem(hdata, e);
        else
          itemIndex = this.HitTestPicture(hdata, e);
        this.CurrentArgs.NodeItemIndex = itemIndex;

        // The click handler runs before the pumped messages and the chart refresh, so changes it
        // makes are in the redrawn chart.
        nodeClickHandler(HostWindow, this.CurrentArgs);
        Application.DoEvents();
        this.Engine.RefreshChart();
        blnProcessed = true;

        // The drag source is recorded only when the engine allows drag-and-drop, and the loop ends
        // either way.
        if (!this.Engine.AllowDragDrop)
          break;

        this.dragArgs = this.CurrentArgs;
        break;
      }

      if (Engine.ShowExpandButtons || Engine.ShowNavigationButtons)
      {
        Rectangle pathRect;
        Rectangle expandRect;
        // rectNode is replaced by the expand button area, and the path and expand-all areas come
        // back through the out parameters.
        rectNode = Engine.GetButtonArea(rectNode, PreviewDepth, out pathRect, out expandRect);
        if ((e.X > rectNode.Left) && (e.X < rectNode.Right) && (e.Y > rectNode.Top) && (e.Y < rectNode.Bottom))
        {
          this.isMouseDown = false;
          // Left button: toggles the node and keeps its descendants' expand states, with item
          // index 1. Right button: toggles a drill-down when allowed, with item index 2.
          if (e.Button == MouseButtons.Left)
          {
            ToggleNode(ref hdata.Node);
            popCollapseAll.Enabled = popExpandAll.Enabled = true;
            this.CurrentArgs = new HierarchyEventArgs(hdata.Node, rectNode, e, 1);
          }
          else if (Engine.AllowDrillDown && e.Button == MouseButtons.Right)
          {
            this.ToggleDrillDown(ref hdata.Node);
            this.CurrentArgs = new HierarchyEventArgs(hdata.Node, rectNode, e, 2);
          }
          blnProcessed = true;
        }
        else if (pathRect.Contains(e.Location))
        {
          this.isMouseDown = false;
          // Collapses the whole tree held by the first hosted chart's window and then expands only
          // this node's ancestors, leaving just the path to it open.
          Engine.HostedCharts[0].HostWindow.GetData().CollapseAll();
          for (TreeNode parent = hdata.Node.Parent; parent != null; parent = parent.Parent)
          {
            parent.Expand();
          }
          blnProcessed = true;
        }
        else if (expandRect.Contains(e.Location))
        {
          this.isMouseDown = false;
          hdata.Node.ExpandAll();
          blnProcessed = true;
        }

        if (blnProcessed)
        {
          // Auto-scrolling is turned off so the refresh after a toggle keeps the view where it
          // was.
          Engine.AutoScrollToNode = false;
          Engine.RefreshChart();
          nodeExpandCollapseHandler(this, this.CurrentArgs);
          break;
        }
      }
    }

    // A press that hit nothing opens the blank or chart menu and raises chart click with no node
    // and the client rectangle.
    if (!blnProcessed)
    {
      Point mousePt = this.PointToScreen(e.Location);

      if (BlankMenu != null && BlankMenu.Items.Count > 0 && BlankMenu.Button4MouseAction == e.Button && BlankMenu.AvailableOnChart)
        BlankMenu.Show(mousePt.X, mousePt.Y);
      else if (ChartMenu.Button4MouseAction == e.Button && ChartMenu.AvailableOnChart)
      {
        this.UpdateMenuState();
        ChartMenu.Show(mousePt.X, mousePt.Y);
      }

      this.CurrentArgs = new HierarchyEventArgs(null, ClientRectangle, e, 0);
      chartClickHandler(this, this.CurrentArgs);
    }
  }

  /// <summary>
  /// Moves the drag source recorded by mouse down to where the button was released: onto a node,
  /// into the gap before a sibling, or past the chart's leading edge. Each case runs only if the
  /// drag-drop handler leaves blnProcessed true.
  /// </summary>
  private void PerformNodeDrop(object sender, MouseEventArgs e)
  {
    if (Engine.AllowDragDrop)
    {
      // The completed event gets these names. targetName stays empty when the drop lands at root
      // level.
      string sourceName = string.Empty;
      string targetName = string.Empty;

      HierarchyEventArgs dropTarget = this.HitTestNode(ref e);
      if (this.dragArgs != null)
      {
        sourceName = this.dragArgs.Node.Name;
        DrawnNode insertBefore = null;
        bool blnOutside = false;
        bool blnProceed;

        if (dropTarget == null)
        {
          blnOutside = this.CheckNodeDropArea(e);

          foreach (DrawnNode hdata in NodeDataByHandle.Values)
          {
            Rectangle rec = GetDisplayRect(hdata.Rect);
            // A gap beside the dragged node or inside its own subtree is no place to move it to.
            if (!(hdata.Node.FullPath + hdata.Node.TreeView.PathSeparator).StartsWith(this.dragArgs.Node.FullPath + hdata.Node.TreeView.PathSeparator) && CheckNodeSwitchArea(e, hdata, rec))
            {
              insertBefore = hdata;
              break;
            }
          }

          blnProceed = insertBefore != null || blnOutside;
        }
        else
        {
          // Dropping a node onto itself is refused.
          blnProceed = dropTarget.Node.Handle != this.dragArgs.Node.Handle;
        }

        // Unless moving under a descendant is allowed, a target whose FullPath starts with the
        // source path and a separator is refused; a sibling whose text merely begins with the
        // source's text is not.
        if (blnProceed && (Engine.AllowMoveToDescendant || dropTarget == null || !dropTarget.Node.FullPath.StartsWith(this.dragArgs.Node.FullPath + this.dragArgs.Node.TreeView.PathSeparator)))
        {
          bool blnProcessed = true;

          // The handler can veto the move by setting blnProcessed to false.
          nodeDragDropHandler(sender, this.dragArgs, dropTarget, ref blnProcessed);
          if (blnProcessed)
          {
            if (dropTarget == null)
            {
              TreeNode objClone = null;

              if (insertBefore != null)
              {
                // The clone carries the whole subtree. insertBefore.Node.Index is read after
                // Remove, so removing the dragged node from the same parent is already counted in
                // it.
                objClone = this.dragArgs.Node.Clone() as TreeNode;
                this.dragArgs.Node.Remove();

                TreeNodeCollection target = insertBefore.Node.Parent != null ? insertBefore.Node.Parent.Nodes : this.Engine.CurrentNodes;
                target.Insert(insertBefore.Node.Index, objClone);

                if (insertBefore.Node.Parent != null)
                  targetName = insertBefore.Node.Parent.Name;
              }
              else if (blnOutside)
              {
                objClone = this.dragArgs.Node.Clone() as TreeNode;
                this.dragArgs.Node.Remove();

                // A drop past the leading edge appends the node at the end of the current root
                // level.
                this.Engine.CurrentNodes.Add(objClone);
              }

              // One of the two branches above has run, since blnProceed required insertBefore or
              // blnOutside.
              if (this.dragArgs.EventNode.IsExpanded)
                objClone.ExpandAll();
            }
            else
            {
              TreeNode draggedNode = this.dragArgs.Node;

              TreeNode targetNode = dropTarget.Node;

              // Moving a node under one of its own descendants: its children are first lifted to
              // its own level, then it is moved under the target.
              if (targetNode.FullPath.StartsWith(draggedNode.FullPath + draggedNode.TreeView.PathSeparator))
              {
                string lookupName = targetNode.Name.Trim().Replace(StringTable.GetString(1336512165), string.Empty);
                if (lookupName.Length == 0)
                  lookupName = targetNode.Name =
                    System.DateTime.Now.ToString(StringTable.GetString(1336512190));

                // The lifted children go to the end of the dragged node's own sibling list.
                TreeNodeCollection siblings = draggedNode.Parent != null ? draggedNode.Parent.Nodes : this.Engine.CurrentNodes;
                List<TreeNode> originals = new List<TreeNode>();
                foreach (TreeNode child in draggedNode.Nodes)
                {
                  TreeNode childClone = child.Clone() as TreeNode;
                  // Originals are gathered and removed after the loop, because removing them while
                  // iterating draggedNode.Nodes would change the collection during enumeration.
                  originals.Add(child);
                  siblings.Add(childClone);
                  childClone.ExpandAll();
                }
                foreach (TreeNode child in originals)
                {
                  child.Remove();
                }

                TreeNode movedNode = draggedNode.Clone() as TreeNode;
                draggedNode.Remove();
                // The target object left the tree when the children were removed, so it is found
                // again by name among the clones.
                targetNode = HostWindow.FindNode(lookupName);
                targetNode.Nodes.Add(movedNode);
                targetNode.ExpandAll();
                targetName = targetNode.Name;
              }
              else
              {
                // An ordinary move: the clone is attached under the target and the target is
                // expanded.
                TreeNode movedNode = draggedNode.Clone() as TreeNode;
                draggedNode.Remove();
                targetNode.Nodes.Add(movedNode);
                targetNode.ExpandAll();
                targetName = targetNode.Name;
              }
            }

            HostWindow.Refresh();
            nodeDragDropCompletedHandler(sender, sourceName, targetName);
          }
        }
      }
    }

    // Cleared on every mouse up, dropped or not, so a later release can't reuse an old source.
    this.dragArgs = null;
  }

  /// <summary>
  /// True when the release point lies outside the control: above it for top-to-bottom, left of it
  /// for left-to-right, below it for bottom-to-top, right of it for right-to-left. Mouse capture
  /// from the press lets these coordinates fall outside the client area.
  /// </summary>
  private bool CheckNodeDropArea(MouseEventArgs e)
  {
    bool blnResult = false;

    switch (this.Engine.Orientation)
    {
      case OrientationType.TopToBottom:
        blnResult = e.Y < 0;
        break;
      case OrientationType.LeftToRight:
        blnResult = e.X < 0;
        break;
      case OrientationType.BottomToTop:
        blnResult = e.Y > this.Height;
        break;
      case OrientationType.RightToLeft:
        blnResult = e.X > this.Width;
        break;
      default:
        break;
    }

    return blnResult;
  }

  /// <summary>
  /// Tells whether the pointer lies in the gap between a node and its sibling. Missing next or
  /// previous siblings leave empty rectangles at 0,0; the bounds checks hold for both siblings.
  /// </summary>
  private bool CheckNodeSwitchArea(MouseEventArgs e, DrawnNode candidate, Rectangle rec)
  {
    bool blnResult = false;
    TreeNode firstChild;
    if (candidate.Node.Parent != null)
      firstChild = candidate.Node.Parent.FirstNode;
    else
      firstChild = this.Engine.CurrentNodes[0];
    Rectangle recFirstChild;
    Rectangle recNextNode = new Rectangle();
    Rectangle recPrevNode = new Rectangle();

    recFirstChild = GetDisplayRect(NodeDataByHandle[firstChild.Handle.ToString()].Rect);

    if (candidate.Node.NextNode != null)
      recNextNode = GetDisplayRect(NodeDataByHandle[candidate.Node.NextNode.Handle.ToString()].Rect);
    if (candidate.Node.PrevNode != null)
      recPrevNode = GetDisplayRect(NodeDataByHandle[candidate.Node.PrevNode.Handle.ToString()].Rect);

    switch (Engine.Orientation)
    {
      case OrientationType.TopToBottom:
        // With the first sibling's right edge at 100, a previous sibling's right edge at 150 and
        // the candidate's left edge at 200, a point at x 170 within the candidate's height gives
        // true.
        blnResult = e.X < rec.Left && e.Y > rec.Top && e.Y < rec.Bottom && e.X > recFirstChild.Right
            && (candidate.Node.NextNode != null && e.X < recNextNode.Left
            || candidate.Node.PrevNode != null && e.X > recPrevNode.Right);
        break;
      case OrientationType.LeftToRight:
        blnResult = e.Y < rec.Top && e.X > rec.Left && e.X < rec.Right && e.Y > recFirstChild.Bottom
            && (candidate.Node.NextNode != null && e.Y < recNextNode.Top
            || candidate.Node.PrevNode != null && e.Y > recPrevNode.Bottom);
        break;
      case OrientationType.BottomToTop:
        blnResult = e.X < rec.Left && e.Y > rec.Top && e.Y < rec.Bottom && e.X > recFirstChild.Right
            && (candidate.Node.NextNode != null && e.X < recNextNode.Left
            || candidate.Node.PrevNode != null && e.X > recPrevNode.Right);
        break;
      case OrientationType.RightToLeft:
        blnResult = e.Y < rec.Top && e.X > rec.Left && e.X < rec.Right && e.Y > recFirstChild.Bottom
            && (candidate.Node.NextNode != null && e.Y < recNextNode.Top
            || candidate.Node.PrevNode != null && e.Y > recPrevNode.Bottom);
        break;
      default:
        break;
    }
    return blnResult;
  }

  /// <summary>
  /// Returns the first node in key order whose display rectangle strictly contains the pointer,
  /// with its item index filled in. Any exception ends the search and returns what was found up to
  /// that point.
  /// </summary>
  public HierarchyEventArgs HitTestNode(ref MouseEventArgs e)
  {
    if (this.NodeDataByHandle == null)
      return null;

    HierarchyEventArgs hit = null;

    try
    {
      foreach (DrawnNode hdata in this.NodeDataByHandle.Values)
      {
        Rectangle rectNode = this.GetDisplayRect(hdata.Rect);

        if ((e.X > rectNode.Left) && (e.X < rectNode.Right) && (e.Y > rectNode.Top) && (e.Y < rectNode.Bottom))
        {
          hit = new HierarchyEventArgs(hdata.Node, rectNode, e, 0);

          int itemIndex;
          if (Engine.UseItemHitTest)
            itemIndex = this.HitTestItem(hdata, e);
          else
            itemIndex = this.HitTestPicture(hdata, e);
          hit.NodeItemIndex = itemIndex;

          break;
        }
      }
    }
    catch (Exception)
    {
    }

    return hit;
  }

  /// <summary>
  /// Drills into a node by pushing a new TreeView that holds its clone and making those nodes
  /// current. Toggling the node shown at the top of the stack pops back to the previous view, or to
  /// the source tree once the stack is empty.
  /// </summary>
  private void ToggleDrillDown(ref TreeNode tn)
  {
    try
    {
      if (this.Engine.NavigationStack == null)
        this.Engine.NavigationStack = new List<TreeView>();

      if (this.Engine.NavigationKey != tn.Handle.ToString())
      {
        TreeView tv = new TreeView();
        tv.Nodes.Add((TreeNode)tn.Clone());
        tv.ExpandAll();
        TreeNodeCollection nodes = tv.Nodes;
        // The key becomes the clone's handle, so toggling the displayed root of this view again
        // takes the pop branch.
        this.Engine.NavigationKey = tv.Nodes[0].Handle.ToString();
        this.Engine.NavigationStack.Add(tv);
        this.Engine.CurrentNodes = nodes;
      }
      else
      {
        this.Engine.NavigationStack[this.Engine.NavigationStack.Count - 1].Dispose();
        this.Engine.NavigationStack.RemoveAt(this.Engine.NavigationStack.Count - 1);
        if (this.Engine.NavigationStack.Count == 0)
        {
          this.Engine.CurrentNodes = this.Engine.SourceTree.Nodes;
        }
        else
        {
          TreeView tv = this.Engine.NavigationStack[this.Engine.NavigationStack.Count - 1];
          tv.ExpandAll();
          TreeNodeCollection nodes = tv.Nodes;
          this.Engine.NavigationKey = tv.Nodes[0].Handle.ToString();
          this.Engine.CurrentNodes = nodes;
        }
      }
      // The node table is rebuilt from the new current nodes before the refresh that
      // PerformMouseDown performs.
      this.Engine.BuildNodeTable();
    }
    catch (Exception)
    {
      // On any failure, navigation is reset to the source tree and the table is rebuilt.
      Engine.NavigationStack.Clear();
      Engine.NavigationKey = null;
      Engine.CurrentNodes = Engine.SourceTree.Nodes;

      Engine.BuildNodeTable();
    }
  }

  /// <summary>
  /// Maps the pointer to an item within a node: -1 for none, 0 for the tag strip, 1 for the
  /// picture, 2 for the middle line, and 3 or more for lines in the bottom area. The fields are
  /// read from the semicolon-separated Positions string.
  /// </summary>
  private int HitTestItem(DrawnNode hdata, MouseEventArgs e)
  {
    // On a preview, the pointer is first moved to where it falls on the full-size chart.
    e = Unscaled(e);
    string positionInfo = hdata.Positions;

    Rectangle nodeRect = hdata.Rect;
    int offsetY = e.Y - nodeRect.Y;

    // On a slanted node, the vertical offset is reduced in proportion to how far right the pointer
    // is.
    if (Engine.SlantMode != NodeSlantType.None)
      offsetY = offsetY - (int)(Engine.SlantFactor * (e.X - nodeRect.X - this.AutoScrollPosition.X));

    int itemIndex = -1;

    // The tag strip is active only on nodes with a Tag; it covers the leftmost
    // TagAreaRatio share of the width, e.g. 0.1 on a 200-wide node gives 20 pixels.
    if (Engine.TagAreaRatio != 0f && hdata.Node.Tag != null)
      if (e.X - nodeRect.X - this.AutoScrollPosition.X < nodeRect.Width * Engine.TagAreaRatio)
      {
        itemIndex = 0;
        return itemIndex;
      }

    string keyNode;
    try
    {
      keyNode = hdata.Node.Handle.ToString();
    }
    catch (Exception)
    {
      return itemIndex;
    }

    // A node with a live control, while controls are enabled, gets only the tag test and returns
    // -1 otherwise.
    if (Engine.ControlsDisabled || !this.Engine.NodeControls.ContainsKey(keyNode) || this.Engine.NodeControls[keyNode].m_Control == null)
    {
      string[] positions = positionInfo.Split(';');
      offsetY = offsetY - this.AutoScrollPosition.Y;

      // Field 4 is the height of the bottom area and field 3 its line count. Height 80, area 30, 3
      // lines and a pointer at 60 give 20 from the bottom, and 2 + 3 - 20/10 = 3.
      if (positions.Length > 4 && nodeRect.Height - offsetY < int.Parse(positions[4]))
      {
        offsetY = nodeRect.Height - offsetY;
        if (int.Parse(positions[4]) == 0)
          itemIndex = 1;
        else
        {
          int lineCount = int.Parse(positions[3]);

          if (lineCount != 0)
            itemIndex = 2 + lineCount - offsetY / (int.Parse(positions[4]) / lineCount);
          else
            itemIndex = 3;
        }
      }
      else
      {
        int y = int.Parse(positions[1]);
        int h = int.Parse(positions[2]);

        // Field 1 is the middle line's centre and field 2 its height. With 40 and 20, offsets 31
        // to 49 give item 2.
        if (System.Math.Abs(y - offsetY) < h / 2)
          itemIndex = 2;
        else
        {
          // The picture box is "x,y,size" and is tested as a square. A field with no comma means
          // no picture.
          string[] pictureBox = positions[0].Split(',');
          if (pictureBox.Length != 1)
            if (new Rectangle(int.Parse(pictureBox[0]), int.Parse(pictureBox[1]), int.Parse(pictureBox[2]), int.Parse(pictureBox[2])).Contains(e.X - nodeRect.X - this.AutoScrollPosition.X, offsetY))
              itemIndex = 1;
        }
      }
    }

    return itemIndex;
  }

  /// <summary>
  /// Like HitTestItem, but it tells only the picture (1) from everything else (0), the tag strip
  /// included.
  /// </summary>
  private int HitTestPicture(DrawnNode hdata, MouseEventArgs e)
  {
    e = Unscaled(e);
    string positions = hdata.Positions;

    Rectangle nodeRect = hdata.Rect;
    int offsetY = e.Y - nodeRect.Y - this.AutoScrollPosition.Y;

    if (Engine.SlantMode != NodeSlantType.None)
      offsetY -= (int)(Engine.SlantFactor * (e.X - nodeRect.X - this.AutoScrollPosition.X));

    int itemIndex = 0;

    if (Engine.TagAreaRatio != 0f && hdata.Node.Tag != null)
      if (e.X - nodeRect.X - this.AutoScrollPosition.X < nodeRect.Width * Engine.TagAreaRatio)
      {
        itemIndex = 0;
        return itemIndex;
      }

    string[] pictureBox = positions.Split(';')[0].Split(',');

    if (pictureBox.Length != 1)
      if (new Rectangle(int.Parse(pictureBox[0]), int.Parse(pictureBox[1]), int.Parse(pictureBox[2]), int.Parse(pictureBox[2])).Contains(e.X - nodeRect.X - this.AutoScrollPosition.X, offsetY))
      {
        itemIndex = 1;
      }

    return itemIndex;
  }

  /// <summary>
  /// Expand and collapse show a check while disabled. The active layout and connector items are
  /// checked and disabled so they can't be chosen again, and compact shows its on or off state.
  /// </summary>
  private void UpdateMenuState()
  {
    popExpandAll.Checked = !popExpandAll.Enabled;
    popCollapseAll.Checked = !popCollapseAll.Enabled;
    popLayoutDirectDraw.Checked = Engine.LayoutMode == ChartLayoutType.DirectDraw;
    popLayoutDirectDraw.Enabled = !popLayoutDirectDraw.Checked;
    popLayoutFlexiDraw.Checked = Engine.LayoutMode == ChartLayoutType.FlexiDraw;
    popLayoutFlexiDraw.Enabled = !popLayoutFlexiDraw.Checked;
    popLayoutFlexiExtended.Checked = Engine.LayoutMode == ChartLayoutType.FlexiExtended;
    popLayoutFlexiExtended.Enabled = !popLayoutFlexiExtended.Checked;
    popLayoutCompact.Checked = Engine.CompactLayout;
    popConnectorBranch.Checked = Engine.ConnectorType == ConnectorLineType.Branch;
    popConnectorBranch.Enabled = !popConnectorBranch.Checked;
    popConnectorDirect.Checked = Engine.ConnectorType == ConnectorLineType.Direct;
    popConnectorDirect.Enabled = !popConnectorDirect.Checked;
    popConnectorHook.Checked = Engine.ConnectorType == ConnectorLineType.Hook;
    popConnectorHook.Enabled = !popConnectorHook.Checked;
  }

  /// <summary>
  /// The descendants' expand states are saved before Toggle and put back afterwards, so collapsing
  /// and reopening a node keeps its subtree as it was.
  /// </summary>
  private static void ToggleNode(ref TreeNode node)
  {
    SortedList<string, bool> expandState = new SortedList<string, bool>();
    SaveExpandState(node, ref expandState);
    node.Toggle();
    RestoreExpandState(node, ref expandState);
  }

  /// <summary>
  /// Records only children that have children of their own, keyed by handle, and RestoreExpandState
  /// walks the same set.
  /// </summary>
  private static void SaveExpandState(TreeNode node, ref SortedList<string, bool> expandState)
  {
    foreach (TreeNode child in node.Nodes)
    {
      if (child.Nodes.Count > 0)
      {
        expandState.Add(child.Handle.ToString(), child.IsExpanded);
        SaveExpandState(child, ref expandState);
      }
    }
  }

  private static void RestoreExpandState(TreeNode node, ref SortedList<string, bool> expandState)
  {
    foreach (TreeNode child in node.Nodes)
    {
      if (child.Nodes.Count > 0)
      {
        if (expandState[child.Handle.ToString()])
          child.Expand();
        else
          child.Collapse();
        RestoreExpandState(child, ref expandState);
      }
    }
  }

  /// <summary>
  /// Converts a client point to chart coordinates by undoing the scroll translation. With scroll
  /// -100, a client x of 50 becomes 150.
  /// </summary>
  private Point ToChartPoint(MouseEventArgs e)
  {
    int scale = 1;
    using (Matrix matrix = new Matrix(scale, 0f, 0f, scale, 0f, 0f))
    {
      matrix.Translate(this.AutoScrollPosition.X * (1f / scale), this.AutoScrollPosition.Y * (1f / scale));
      matrix.Invert();
      Point[] points = new Point[] { new Point(e.X, e.Y) };
      matrix.TransformPoints(points);
      return points[0];
    }
  }

  private Rectangle GetDisplayRect(Rectangle rect)
  {
    // The slant shift is Width/2 in integers times SlantFactor: Y 100, width 120 and factor 0.25
    // give 115. At preview 0.5 that becomes 57, and a scroll of -20 gives 37.
    rect.Y = rect.Y + (int)(Engine.SlantFactor * (rect.Width / 2));
    rect = Scaled(rect);
    return new Rectangle(rect.X + this.AutoScrollPosition.X, rect.Y + this.AutoScrollPosition.Y, rect.Width, rect.Height);
  }

  private Rectangle GetScrolledRect(Rectangle rect)
  {
    rect = Scaled(rect);
    return new Rectangle(rect.X + this.AutoScrollPosition.X, rect.Y + this.AutoScrollPosition.Y, rect.Width, rect.Height);
  }

  /// <summary>
  /// A chart rectangle at the scale the chart is drawn at: a preview's scale, else 1.
  /// </summary>
  private Rectangle Scaled(Rectangle r)
  {
    float s = PreviewMode != 0 ? HostWindow.m_fPreviewPercent : 1f;
    // Each value is truncated: an X of 15 at scale 0.5 becomes 7.
    return new Rectangle((int)(r.X * s), (int)(r.Y * s), (int)(r.Width * s), (int)(r.Height * s));
  }

  /// <summary>
  /// A pointer on a preview moved to where it falls on the full-size chart, for the item tests.
  /// </summary>
  private MouseEventArgs Unscaled(MouseEventArgs e)
  {
    float s = PreviewMode != 0 ? HostWindow.m_fPreviewPercent : 1f;
    Point o = AutoScrollPosition;
    // At scale 0.5 with scroll -20, a pointer at x 30 becomes (30 + 20) / 0.5 - 20 = 80. The item
    // tests then add 20 back, giving chart x 100.
    return new MouseEventArgs(e.Button, e.Clicks, (int)((e.X - o.X) / s) + o.X, (int)((e.Y - o.Y) / s) + o.Y, e.Delta);
  }

  private void FullSize_Click(object sender, EventArgs e)
  {
  }

  /// <summary>
  /// Does nothing without a source tree. Afterwards the menu items and the first hosted window's
  /// toolbar items show that everything is expanded.
  /// </summary>
  public void ExpandAllNodes(object sender, EventArgs e)
  {
    if (Engine.SourceTree == null)
      return;

    Engine.ExpandAll();
    Engine.RefreshChart();
    popExpandAll.Enabled = false;
    popCollapseAll.Enabled = true;
    Engine.HostedCharts[0].HostWindow.tsiExpandAll.Enabled = false;
    Engine.HostedCharts[0].HostWindow.tsiCollapseAll.Enabled = true;
  }

  public void CollapseAllNodes(object sender, EventArgs e)
  {
    if (Engine.SourceTree == null)
      return;

    Engine.CollapseAll();
    Engine.RefreshChart();
    popCollapseAll.Enabled = false;
    popExpandAll.Enabled = true;
    Engine.HostedCharts[0].HostWindow.tsiCollapseAll.Enabled = false;
    Engine.HostedCharts[0].HostWindow.tsiExpandAll.Enabled = true;
  }

  /// <summary>
  /// Each layout and connector setter changes one engine setting and refreshes. UpdateMenuState
  /// shows the change the next time the chart menu opens.
  /// </summary>
  public void SetLayoutDirectDraw(object sender, EventArgs e)
  {
    Engine.LayoutMode = ChartLayoutType.DirectDraw;
    Engine.RefreshChart();
  }

  public void SetLayoutFlexiDraw(object sender, EventArgs e)
  {
    Engine.LayoutMode = ChartLayoutType.FlexiDraw;
    Engine.RefreshChart();
  }

  public void SetLayoutFlexiExtended(object sender, EventArgs e)
  {
    Engine.LayoutMode = ChartLayoutType.FlexiExtended;
    Engine.RefreshChart();
  }

  public void ToggleCompactLayout(object sender, EventArgs e)
  {
    Engine.CompactLayout = !Engine.CompactLayout;
    Engine.RefreshChart();
  }

  public void SetConnectorBranch(object sender, EventArgs e)
  {
    Engine.ConnectorType = ConnectorLineType.Branch;
    Engine.RefreshChart();
  }

  public void SetConnectorDirect(object sender, EventArgs e)
  {
    Engine.ConnectorType = ConnectorLineType.Direct;
    Engine.RefreshChart();
  }

  public void SetConnectorHook(object sender, EventArgs e)
  {
    Engine.ConnectorType = ConnectorLineType.Hook;
    Engine.RefreshChart();
  }

  private void onHover(object sender, EventArgs e)
  {
    Engine.OnChartHover();
  }

  /// <summary>
  /// Mouse-up listeners run first, then the drop, then the scroll that ends a drag on empty chart.
  /// </summary>
  private void PerformMouseUp(object sender, MouseEventArgs e)
  {
    if (chartMouseUpHandler != null)
      chartMouseUpHandler(sender, e);
    PerformNodeDrop(sender, e);
    // After a drag on the empty chart the view scrolls by how far the pointer moved from where it
    // was pressed; AutoScrollPosition takes positive values and the setter clamps them to the
    // scrollable range. A press on a node leaves the view as it is.
    if (isMouseDown)
      this.AutoScrollPosition = new System.Drawing.Point(scrollAtMouseDown.X + mouseDownLocation.X - e.X, scrollAtMouseDown.Y + mouseDownLocation.Y - e.Y);
    isMouseDown = false;
  }

  private void onMouseEnter(object sender, EventArgs e)
  {
    // Works through the first hosted chart's window and keeps its full-screen button above the
    // chart.
    Engine.HostedCharts[0].HostWindow.tbtnFullScreen.BringToFront();
    Engine.HostedCharts[0].HostWindow.tbtnFullScreen.Refresh();
  }

  protected override void Dispose(bool disposing)
  {
    if(disposing)
    {
      if(components != null)
      {
        // Handlers are detached only when components exists; MouseWheel is attached in the
        // constructor rather than in InitializeComponent.
        MouseWheel -= new MouseEventHandler(this.HierarchyChart_MouseWheel);
        MouseMove -= new MouseEventHandler(this.onMouseMove);
        Scroll -= new ScrollEventHandler(this.onScroll);
        MouseClick -= new MouseEventHandler(this.PerformMouseClick);
        MouseDown -= new MouseEventHandler(this.PerformMouseDown);
        Resize -= new EventHandler(this.HierarchyChart_Resize);
        MouseHover -= new EventHandler(this.onHover);
        MouseUp -= new MouseEventHandler(this.PerformMouseUp);

        components.Dispose();
      }
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the chart menu with expand all, collapse all, a layout submenu and a connector submenu,
  /// and wires each item to its handler. It also adds the hidden FullSize button and two zero-size
  /// paging buttons, enables double buffering and auto-scroll, and hooks the mouse, scroll and
  /// resize events.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyChart));
    this.ImageList = new System.Windows.Forms.ImageList(this.components);
    this.ImageListHot = new System.Windows.Forms.ImageList(this.components);
    this.Tools_List = new System.Windows.Forms.ImageList(this.components);
    this.FullSize = new System.Windows.Forms.Button();
    this.ChartMenu = new HierarchyMenuStrip();
    this.popExpandAll = new System.Windows.Forms.ToolStripMenuItem();
    this.popCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
    this.popChartLayout = new System.Windows.Forms.ToolStripMenuItem();
    this.popLayoutDirectDraw = new System.Windows.Forms.ToolStripMenuItem();
    this.popLayoutFlexiDraw = new System.Windows.Forms.ToolStripMenuItem();
    this.popLayoutFlexiExtended = new System.Windows.Forms.ToolStripMenuItem();
    this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
    this.popLayoutCompact = new System.Windows.Forms.ToolStripMenuItem();
    this.popConnectorType = new System.Windows.Forms.ToolStripMenuItem();
    this.popConnectorBranch = new System.Windows.Forms.ToolStripMenuItem();
    this.popConnectorDirect = new System.Windows.Forms.ToolStripMenuItem();
    this.popConnectorHook = new System.Windows.Forms.ToolStripMenuItem();
    this.PageUp = new System.Windows.Forms.Button();
    this.PageDown = new System.Windows.Forms.Button();
    this.ChartMenu.SuspendLayout();
    this.SuspendLayout();
    // 
    // ImageList
    // 
    this.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
    this.ImageList.ImageSize = new System.Drawing.Size(16, 16);
    this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
    // 
    // ImageListHot
    // 
    this.ImageListHot.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.GetString(1336512138))));
    this.ImageListHot.TransparentColor = System.Drawing.Color.Transparent;
    this.ImageListHot.Images.SetKeyName(0, StringTable.GetString(1336512147));
    this.ImageListHot.Images.SetKeyName(1, StringTable.GetString(1336512078));
    this.ImageListHot.Images.SetKeyName(2, StringTable.GetString(1336512037));
    this.ImageListHot.Images.SetKeyName(3, StringTable.GetString(1336512003));
    this.ImageListHot.Images.SetKeyName(4, StringTable.GetString(1336512505));
    this.ImageListHot.Images.SetKeyName(5, StringTable.GetString(1336512463));
    this.ImageListHot.Images.SetKeyName(6, StringTable.GetString(1336512476));
    this.ImageListHot.Images.SetKeyName(7, StringTable.GetString(1336512430));
    this.ImageListHot.Images.SetKeyName(8, StringTable.GetString(1336512440));
    this.ImageListHot.Images.SetKeyName(9, StringTable.GetString(1336512394));
    this.ImageListHot.Images.SetKeyName(10, StringTable.GetString(1336512404));
    this.ImageListHot.Images.SetKeyName(11, StringTable.GetString(1336512353));
    this.ImageListHot.Images.SetKeyName(12, StringTable.GetString(1336512370));
    this.ImageListHot.Images.SetKeyName(13, StringTable.GetString(1336512323));
    this.ImageListHot.Images.SetKeyName(14, StringTable.GetString(1336512336));
    this.ImageListHot.Images.SetKeyName(15, StringTable.GetString(1336512289));
    this.ImageListHot.Images.SetKeyName(16, StringTable.GetString(1336512310));
    this.ImageListHot.Images.SetKeyName(17, StringTable.GetString(1336512263));
    this.ImageListHot.Images.SetKeyName(18, StringTable.GetString(1336512276));
    this.ImageListHot.Images.SetKeyName(19, StringTable.GetString(1336511717));
    this.ImageListHot.Images.SetKeyName(20, StringTable.GetString(1336511738));
    this.ImageListHot.Images.SetKeyName(21, StringTable.GetString(1336511690));
    this.ImageListHot.Images.SetKeyName(22, StringTable.GetString(1336511706));
    // 
    // Tools_List
    // 
    this.Tools_List.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.GetString(1336511658))));
    this.Tools_List.TransparentColor = System.Drawing.Color.Transparent;
    this.Tools_List.Images.SetKeyName(0, StringTable.GetString(1336511666));
    this.Tools_List.Images.SetKeyName(1, StringTable.GetString(1336511619));
    // 
    // FullSize
    // 
    this.FullSize.Location = new System.Drawing.Point(3, 148);
    this.FullSize.Name = StringTable.GetString(1336511635);
    this.FullSize.Size = new System.Drawing.Size(75, 25);
    this.FullSize.TabIndex = 0;
    this.FullSize.Text = StringTable.GetString(1336511635);
    this.FullSize.UseVisualStyleBackColor = true;
    this.FullSize.Visible = false;
    this.FullSize.Click += new System.EventHandler(this.FullSize_Click);
    // 
    // ChartMenu
    // 
    this.ChartMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.popExpandAll,
          this.popCollapseAll,
          this.toolStripSeparator1,
          this.popChartLayout,
          this.popConnectorType});
    this.ChartMenu.Name = StringTable.GetString(1336511585);
    this.ChartMenu.Size = new System.Drawing.Size(153, 98);
    // 
    // popExpandAll
    // 
    this.popExpandAll.Image = ImageResources.ExpandImage();
    this.popExpandAll.Name = StringTable.GetString(1336511607);
    this.popExpandAll.Size = new System.Drawing.Size(152, 22);
    this.popExpandAll.Text = StringTable.GetString(1336514323);
    this.popExpandAll.Click += new System.EventHandler(this.ExpandAllNodes);
    // 
    // popCollapseAll
    // 
    this.popCollapseAll.Image = ImageResources.CollapseImage();
    this.popCollapseAll.Name = StringTable.GetString(1336511555);
    this.popCollapseAll.Size = new System.Drawing.Size(152, 22);
    this.popCollapseAll.Text = StringTable.GetString(1336513737);
    this.popCollapseAll.Click += new System.EventHandler(this.CollapseAllNodes);
    // 
    // toolStripSeparator1
    // 
    this.toolStripSeparator1.Name = StringTable.GetString(1336513754);
    this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
    // 
    // popChartLayout
    // 
    this.popChartLayout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.popLayoutDirectDraw,
          this.popLayoutFlexiDraw,
          this.popLayoutFlexiExtended,
          this.toolStripSeparator2,
          this.popLayoutCompact});
    this.popChartLayout.Image = ImageResources.ChartLayoutImage();
    this.popChartLayout.Name = StringTable.GetString(1336511529);
    this.popChartLayout.Size = new System.Drawing.Size(152, 22);
    this.popChartLayout.Text = StringTable.GetString(1336513625);
    // 
    // popLayoutDirectDraw
    // 
    this.popLayoutDirectDraw.Name = StringTable.GetString(1336511497);
    this.popLayoutDirectDraw.Size = new System.Drawing.Size(145, 22);
    this.popLayoutDirectDraw.Text = StringTable.GetString(1336513589);
    this.popLayoutDirectDraw.Click += new System.EventHandler(this.SetLayoutDirectDraw);
    // 
    // popLayoutFlexiDraw
    // 
    this.popLayoutFlexiDraw.Name = StringTable.GetString(1336511508);
    this.popLayoutFlexiDraw.Size = new System.Drawing.Size(145, 22);
    this.popLayoutFlexiDraw.Text = StringTable.GetString(1336513552);
    this.popLayoutFlexiDraw.Click += new System.EventHandler(this.SetLayoutFlexiDraw);
    // 
    // popLayoutFlexiExtended
    // 
    this.popLayoutFlexiExtended.Name = StringTable.GetString(1336511968);
    this.popLayoutFlexiExtended.Size = new System.Drawing.Size(145, 22);
    this.popLayoutFlexiExtended.Text = StringTable.GetString(1336513988);
    this.popLayoutFlexiExtended.Click += new System.EventHandler(this.SetLayoutFlexiExtended);
    // 
    // toolStripSeparator2
    // 
    this.toolStripSeparator2.Name = StringTable.GetString(1336514003);
    this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
    // 
    // popLayoutCompact
    // 
    this.popLayoutCompact.Name = StringTable.GetString(1336511940);
    this.popLayoutCompact.Size = new System.Drawing.Size(145, 22);
    this.popLayoutCompact.Text = StringTable.GetString(1336513920);
    this.popLayoutCompact.Click += new System.EventHandler(this.ToggleCompactLayout);
    // 
    // popConnectorType
    // 
    this.popConnectorType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.popConnectorBranch,
          this.popConnectorDirect,
          this.popConnectorHook});
    this.popConnectorType.Image = ImageResources.ConnectorTypeImage();
    this.popConnectorType.Name = StringTable.GetString(1336511917);
    this.popConnectorType.Size = new System.Drawing.Size(152, 22);
    this.popConnectorType.Text = StringTable.GetString(1336513874);
    // 
    // popConnectorBranch
    // 
    this.popConnectorBranch.Name = StringTable.GetString(1336511880);
    this.popConnectorBranch.Size = new System.Drawing.Size(107, 22);
    this.popConnectorBranch.Text = StringTable.GetString(1336513792);
    this.popConnectorBranch.Click += new System.EventHandler(this.SetConnectorBranch);
    // 
    // popConnectorDirect
    // 
    this.popConnectorDirect.Name = StringTable.GetString(1336511890);
    this.popConnectorDirect.Size = new System.Drawing.Size(107, 22);
    this.popConnectorDirect.Text = StringTable.GetString(1336513278);
    this.popConnectorDirect.Click += new System.EventHandler(this.SetConnectorDirect);
    // 
    // popConnectorHook
    // 
    this.popConnectorHook.Name = StringTable.GetString(1336511860);
    this.popConnectorHook.Size = new System.Drawing.Size(107, 22);
    this.popConnectorHook.Text = StringTable.GetString(1336513242);
    this.popConnectorHook.Click += new System.EventHandler(this.SetConnectorHook);
    // 
    // PageUp
    // 
    this.PageUp.Location = new System.Drawing.Point(0, 0);
    this.PageUp.Name = StringTable.GetString(1336511836);
    this.PageUp.Size = new System.Drawing.Size(57, 0);
    this.PageUp.TabIndex = 2;
    this.PageUp.Text = StringTable.GetString(1336511836);
    this.PageUp.UseVisualStyleBackColor = true;
    // 
    // PageDown
    // 
    this.PageDown.Location = new System.Drawing.Point(0, 0);
    this.PageDown.Name = StringTable.GetString(1336511784);
    this.PageDown.Size = new System.Drawing.Size(0, 51);
    this.PageDown.TabIndex = 3;
    this.PageDown.Text = StringTable.GetString(1336511784);
    this.PageDown.UseVisualStyleBackColor = true;
    // 
    // HierarchyChart
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.AutoScroll = true;
    this.Controls.Add(this.PageDown);
    this.Controls.Add(this.FullSize);
    this.Controls.Add(this.PageUp);
    this.DoubleBuffered = true;
    this.Name = StringTable.GetString(1336511802);
    this.Size = new System.Drawing.Size(217, 214);
    this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
    this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.onScroll);
    this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PerformMouseClick);
    this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PerformMouseDown);
    this.Resize += new System.EventHandler(this.HierarchyChart_Resize);
    this.MouseHover += new System.EventHandler(this.onHover);
    this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PerformMouseUp);
    this.MouseEnter += new System.EventHandler(this.onMouseEnter);
    this.ChartMenu.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
