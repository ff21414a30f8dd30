/*
 * Drives the mouse on the WinForms chart through its private handlers, using the sample chart
 * loaded from `StartTests.SampleFile`. `Open` lays out a 900 by 600 form. `At`, `Button` and
 * `Empty` turn node names into points on a node, on its button, or on empty chart. `Move`, `Down`
 * and `Up` then invoke the chart's handlers by reflection, the way real mouse input would. The
 * tests cover hover events and cursors, screen painting, drag scrolling, clicks and tooltips,
 * expand and drill-down buttons, context menus, drag and drop, and hit testing on the main chart
 * and the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

/// <summary>
/// The mouse on the WinForms chart, driven through the chart's own handlers on the laid-out sample.
/// </summary>
public class MouseTests
{
    /// <summary>
    /// A bare subclass, so a test can give the form tooltip a window of its own and check its
    /// visibility and location.
    /// </summary>
    sealed class TipForm : ToolTipForm { }

    static HierarchyWin Open(Form form)
    {
        // The real pointer is kept off the form, so only the tests move over the chart.
        Cursor.Position = new Point(1270, 1010);
        // Manual start position with fixed bounds keeps node positions the same from run to run,
        // and keeps `CopyFromScreen` shots reproducible.
        form.StartPosition = FormStartPosition.Manual;
        form.Bounds = new Rectangle(0, 0, 900, 600);
        HierarchyWin win = new HierarchyWin();
        win.Dock = DockStyle.Fill;
        form.Controls.Add(win);
        // An empty string from the loader means the sample loaded.
        Assert.Equal("", win.GetData().LoadFromXmlFile(StartTests.SampleFile));
        form.Show();
        // Refresh paints and lays out the chart, so node bounds exist before any test asks for
        // them.
        win.hierarchy1.Refresh();
        Application.DoEvents();
        return win;
    }

    static object Call(object target, string name, params object[] args)
    {
        // Looks up instance methods, public or private; a wrong name leaves `GetMethod` null and
        // the invoke throws.
        return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }

    static object Field(object target, string name)
    {
        // Reads private instance fields only; public fields are not found.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    static MouseEventArgs M(Point p, MouseButtons b = MouseButtons.None)
    {
        // One click, zero wheel delta; the button defaults to none, so a plain move is a hover.
        return new MouseEventArgs(b, 1, p.X, p.Y, 0);
    }

    /// <summary>
    /// Passes the chart as the sender, as its own event wiring would.
    /// </summary>
    static void Move(HierarchyChart c, Point p, MouseButtons b = MouseButtons.None) { Call(c, "onMouseMove", c, M(p, b)); }
    static void Down(HierarchyChart c, Point p, MouseButtons b) { Call(c, "PerformMouseDown", c, M(p, b)); }
    static void Up(HierarchyChart c, Point p) { Call(c, "PerformMouseUp", c, M(p, MouseButtons.Left)); }

    static Point Centre(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }
    static Point At(HierarchyWin win, string name) { return Centre(win.hierarchy1.GetNodeBounds(name)); }

    static Point Button(HierarchyWin win, string name)
    {
        Rectangle path, expand;
        // The first rectangle `GetButtonArea` returns is the node's button. Its centre is the
        // point pressed to expand or drill down; the path and expand rectangles are dropped.
        return Centre(win.App.GetButtonArea(win.hierarchy1.GetNodeBounds(name), 0, out path, out expand));
    }

    /// <summary>
    /// A point on no node and on no button.
    /// </summary>
    static Point Empty(HierarchyChart c)
    {
        // Scans upward from near the bottom in steps of 7 pixels, at 30 pixels in from the right
        // edge, and stops at the first point that is free.
        for (int y = c.Height - 5; y > 0; y -= 7)
        {
            Point p = new Point(c.Width - 30, y);
            MouseEventArgs e = M(p);
            bool free = c.HitTestNode(ref e) == null;
            foreach (DrawnNode d in c.NodeDataByHandle.Values)
            {
                Rectangle path, expand;
                // A point is free only if it lies outside every node's button, path and expand
                // areas, as well as outside all nodes.
                free &= !c.Engine.GetButtonArea(d.Rect, 0, out path, out expand).Contains(p) && !path.Contains(p) && !expand.Contains(p);
            }
            if (free)
                return p;
        }
        // Thrown when no scanned point is free, so such a layout fails loudly.
        throw new InvalidOperationException("no empty point");
    }

    [Fact]
    public void HoverRaisesNodeAndItemEventsWithHandCursors()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            List<string> log = new List<string>();
            win.AddNodeMouseEnter((s, e) => log.Add("enter " + e.Node.Name));
            win.AddNodeMouseLeave((s, e) => log.Add("leave " + e.Node.Name));
            win.AddNodeItemMouseEnter((s, e) => log.Add("in " + e.EventNodeItem));
            win.AddNodeItemMouseLeave((s, e) => log.Add("out " + e.EventNodeItem));

            // Two points of one node over different items.
            Rectangle r = c.GetNodeBounds("cto");
            Point a = Point.Empty, b = Point.Empty;
            int first = -1, second = -1;
            // Walks down the node's vertical centre line and stops at the second distinct item
            // index.
            for (int y = r.Top + 1; y < r.Bottom && second < 0; y++)
            {
                MouseEventArgs e = M(new Point(r.X + r.Width / 2, y));
                int item = c.HitTestNode(ref e).NodeItemIndex;
                if (item >= 0 && first < 0) { first = item; a = e.Location; }
                else if (item >= 0 && item != first) { second = item; b = e.Location; }
            }
            Assert.True(second >= 0);
            // The item index is one below the matching `NodeItemType` value, so index 0 names
            // value 1.
            string ia = ((NodeItemType)(first + 1)).ToString(), ib = ((NodeItemType)(second + 1)).ToString();

            Move(c, a);
            Assert.Same(Field(c, "handCursor"), c.Cursor);
            // Holding the left button over an item swaps the hand cursor for the pressed-hand
            // cursor.
            Move(c, a, MouseButtons.Left);
            Assert.Same(Field(c, "handDownCursor"), c.Cursor);
            Move(c, b);
            Move(c, Empty(c));
            // Empty chart restores the default cursor.
            Assert.Same(Cursors.Default, c.Cursor);
            Move(c, At(win, "hr"));
            // Each item gets an in and an out, and the node's leave comes after its last item's
            // out.
            Assert.Equal(new[] { "enter cto", "in " + ia, "out " + ia, "in " + ib, "out " + ib, "leave cto", "enter hr" }, log.GetRange(0, 7).ToArray());
            Assert.NotNull(c.Snapshot);
        }
    }

    /// <summary>
    /// Copies what is on screen over the node, plus 2 pixels on each side, so the frame around the
    /// node is captured. This needs the form to be visible and not covered.
    /// </summary>
    internal static Bitmap Shot(HierarchyChart c, string name)
    {
        Rectangle r = c.RectangleToScreen(c.GetNodeBounds(name));
        r.Inflate(2, 2);
        Bitmap bmp = new Bitmap(r.Width, r.Height);
        using (Graphics g = Graphics.FromImage(bmp))
            g.CopyFromScreen(r.Location, Point.Empty, r.Size);
        return bmp;
    }

    [Fact]
    public void HoverFramesClearWhileNodeToolTipsShow()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            Bitmap cfo = Shot(c, "cfo"), hr = Shot(c, "hr");
            // The hidden tooltip of each node uncovers a strip of the chart, painted as the next is hovered.
            foreach (string name in new[] { "cto", "cfo", "hr" })
            {
                Move(c, At(win, name));
                Application.DoEvents();
            }
            // The strip each hidden tooltip uncovers is painted as the next node is hovered, so hr
            // differs from the first shot.
            Assert.NotEqual(0, LayoutTests.Diff(hr, Shot(c, "hr")));
            Move(c, Empty(c));
            Application.DoEvents();
            // Once the pointer rests on empty chart, both nodes look as they did before any hover.
            Assert.Equal(0, LayoutTests.Diff(cfo, Shot(c, "cfo")));
            Assert.Equal(0, LayoutTests.Diff(hr, Shot(c, "hr")));
        }
    }

    [Fact]
    public void DragOnEmptyChartScrollsAndScrollResumesHover()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            // Zoom level 5 makes the chart larger than the view, so it can scroll.
            c.SetZoomLevel(5);
            c.Refresh();
            Point p = Empty(c);
            Down(c, p, MouseButtons.Left);
            Move(c, new Point(p.X - 30, p.Y - 20), MouseButtons.Left);
            // `AutoScrollPosition` reports negative offsets. Dragging the content 30 left and 20
            // up gives -30, -20.
            Assert.Equal(new Point(-30, -20), c.AutoScrollPosition);
            Assert.Same(Cursors.SizeAll, c.Cursor);
            Up(c, new Point(p.X - 30, p.Y - 20));
            // A later click keeps the scrolled view.
            Down(c, p, MouseButtons.Left);
            Up(c, p);
            // A press and release without movement leaves the offset alone.
            Assert.Equal(new Point(-30, -20), c.AutoScrollPosition);
            // A press on a node and its release a little further leave the view as the press left it.
            Point ceo = At(win, "ceo");
            Down(c, ceo, MouseButtons.Left);
            Point view = c.AutoScrollPosition;
            Up(c, new Point(ceo.X + 3, ceo.Y + 3));
            // The release 3 pixels off the press must neither drop nor scroll.
            Assert.Equal(view, c.AutoScrollPosition);

            c.ScrollDirty = true;
            Call(c, "onScroll", c, new ScrollEventArgs(ScrollEventType.SmallIncrement, 1));
            // A scroll event clears the dirty flag, which lets hover drawing resume.
            Assert.False(c.ScrollDirty);
            // A wheel zoom repaints the chart, which resumes hover drawing too.
            c.ScrollDirty = true;
            c.Refresh();
            Assert.False(c.ScrollDirty);
        }
    }

    [Fact]
    public void ResizeLaysTheChartOutToTheNewSize()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            Rectangle before = win.hierarchy1.GetNodeBounds("ceo");
            form.Width += 300;
            Application.DoEvents();
            win.hierarchy1.Refresh();
            // After the form widens by 300, the root node is laid out further right.
            Assert.True(win.hierarchy1.GetNodeBounds("ceo").X > before.X);
        }
    }

    [Fact]
    public void ClickSelectsAndReportsTheNodeOnce()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            List<string> log = new List<string>();
            win.AddNodeClick((s, e) => log.Add(e.Node.Name));
            Point p = At(win, "cfo");
            Move(c, p);
            Down(c, p, MouseButtons.Left);
            Up(c, p);
            Call(c, "PerformMouseClick", c, M(p, MouseButtons.Left));
            // Down, up and the click handler together report cfo once.
            Assert.Equal(new[] { "cfo" }, log.ToArray());
            Assert.Equal("cfo", win.App.m_TooltipState.m_SelectedNode.Name);
            Assert.Equal("cfo", win.GetLastEventArgs().Node.Name);
            // The hover rectangle is still set after the click.
            Assert.NotEqual(0, ((Rectangle)Field(c, "hoverRect")).Width);

            object[] none = { new HierarchyEventArgs(null, Rectangle.Empty, M(p), 0), M(p), true };
            // With no node in the arguments, the click handler returns false.
            Assert.False((bool)typeof(HierarchyChart).GetMethod("onNodeClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, none));
        }
    }

    [Fact]
    public void ToolTipsShowAtTheNodeAndFollowShowAlways()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            ToolTipSettings tips = win.GetToolTipSettings();
            TipForm tip = new TipForm();
            // A form tooltip window is attached, so the test can check its visibility and
            // position.
            tips.FormToolTip.Form = tip;
            tips.FormToolTip.Show = true;
            tips.NodeToolTip.Show = true;

            Move(c, At(win, "dev"));
            Rectangle r = c.GetNodeBounds("dev");
            Assert.True(tip.Visible);
            // The tooltip is placed at the node's bottom-left corner, in screen coordinates.
            Assert.Equal(c.PointToScreen(new Point(r.Left, r.Bottom)), tip.Location);
            // Showing the node tooltip gives its style a picture of the node.
            Assert.NotNull(tips.nodeToolTip.style.NodePicture);

            Move(c, Empty(c));
            // With ShowAlways on, leaving the node keeps the tooltip up; the next lines turn it
            // off.
            Assert.True(tip.Visible);
            tips.FormToolTip.ShowAlways = false;
            Move(c, At(win, "dev"));
            Move(c, Empty(c));
            Assert.False(tip.Visible);

            // A click hides the tooltips; resting on the node shows them again.
            Point p = At(win, "dev");
            Move(c, p);
            Call(c, "PerformMouseClick", c, M(p, MouseButtons.Left));
            Assert.False(tip.Visible);
            // `onHover` works from the real cursor position, so the pointer is put on the node
            // first.
            Cursor.Position = c.PointToScreen(p);
            Call(c, "onHover", c, EventArgs.Empty);
            Assert.True(tip.Visible);
            tip.Dispose();
        }
    }

    [Fact]
    public void NodeToolTipIsSizedWithinRangeAndDrawsThePicture()
    {
        using (TooltipStyle style = new TooltipStyle())
        using (Bitmap picture = new Bitmap(120, 90))
        using (Bitmap bmp = new Bitmap(120, 90))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            style.SetSize(new Size(40, 90));
            style.SetSize(new Size(120, 501));
            // A width of 40 and a height of 501 are both refused, so the size stays at 200 by 60.
            Assert.Equal(new Size(200, 60), style.GetSize());
            style.SetSize(new Size(120, 90));
            PopupEventArgs pop = new PopupEventArgs(null, null, false, new Size(5, 5));
            Call(style, "HierarchyToolTip_Popup", style, pop);
            // The popup handler replaces the asked size with the style's size.
            Assert.Equal(new Size(120, 90), pop.ToolTipSize);

            using (Graphics pg = Graphics.FromImage(picture))
                pg.Clear(Color.Red);
            style.NodePicture = picture;
            style.SetBorderColor(Color.Blue);
            Rectangle bounds = new Rectangle(0, 0, 120, 90);
            Call(style, "HierarchyToolTip_Draw", style, new DrawToolTipEventArgs(g, null, null, bounds, "x", Color.White, Color.Black, SystemFonts.DefaultFont));
            // The picture fills the tooltip's centre, and the border colour is drawn on its edge.
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(60, 45).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(0, 45).ToArgb());

            style.SetTransparent(true);
            Call(style, "HierarchyToolTip_Draw", style, new DrawToolTipEventArgs(g, null, null, bounds, "x", Color.White, Color.Black, SystemFonts.DefaultFont));
            // A transparent style draws no border, so the picture shows at the edge.
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(0, 45).ToArgb());
            // The picture is detached before the `using` block disposes it.
            style.NodePicture = null;
        }
    }

    [Fact]
    public void ExpandButtonTogglesAndExpandAllReachesEveryEntry()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            List<string> log = new List<string>();
            win.AddNodeExpandCollapse((s, e) => log.Add(e.Node.Name));
            // Pressing the expand button collapses cto, drops dev from the table and raises one
            // event.
            Down(c, Button(win, "cto"), MouseButtons.Left);
            Assert.False(win.FindNode("cto").IsExpanded);
            Assert.False(c.NodeDataByHandle.ContainsKey(win.FindNode("dev").Handle.ToString()));
            Assert.Equal(new[] { "cto" }, log.ToArray());
            // The button's rebuild skips auto-scrolling once; later selections scroll again.
            Assert.True(win.App.AutoScrollToNode);

            win.GetData().CollapseAll();
            Assert.False(win.FindNode("ceo").IsExpanded);
            // After CollapseAll only the root is left, so Collapse All is disabled.
            Assert.Single(c.NodeDataByHandle);
            Assert.False(win.tsiCollapseAll.Enabled);

            ((ToolStripMenuItem)Field(c, "popExpandAll")).PerformClick();
            Assert.True(win.FindNode("cto").IsExpanded && win.FindNode("cfo").IsExpanded);
            // Expand All brings back all 7 nodes and swaps which menu item is enabled.
            Assert.Equal(7, c.NodeDataByHandle.Count);
            Assert.False(win.tsiExpandAll.Enabled);
            Assert.True(win.tsiCollapseAll.Enabled);
        }
    }

    [Fact]
    public void MenusAppearOnTheirButtonAndChartMenuSwitchesTheDrawing()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            HierarchyMenuStrip blank = new HierarchyMenuStrip(), node = new HierarchyMenuStrip();
            blank.Items.Add("a");
            node.Items.Add("b");
            blank.AvailableOnChart = node.AvailableOnChart = true;
            // The node menu opens with the middle button only, so the right press on hr below
            // shows nothing.
            node.Button4MouseAction = MouseButtons.Middle;
            win.SetChartMenuStrip(blank);
            win.SetSecondaryMenuStrip(node);

            Down(c, At(win, "hr"), MouseButtons.Right);
            Assert.False(node.Visible);
            Down(c, At(win, "hr"), MouseButtons.Middle);
            Assert.True(node.Visible);
            node.Close();
            // A right press on empty chart opens the chart menu instead.
            Down(c, Empty(c), MouseButtons.Right);
            Assert.True(blank.Visible);
            blank.Close();

            // The chart menu is replaced by an empty strip. The layout items tested below are
            // private fields of the chart, and they still work.
            win.SetChartMenuStrip(new HierarchyMenuStrip());
            c.ChartMenu.AvailableOnChart = true;
            Down(c, Empty(c), MouseButtons.Right);
            Assert.True(c.ChartMenu.Visible);
            c.ChartMenu.Close();
            ((ToolStripMenuItem)Field(c, "popLayoutDirectDraw")).PerformClick();
            ((ToolStripMenuItem)Field(c, "popLayoutCompact")).PerformClick();
            ((ToolStripMenuItem)Field(c, "popConnectorHook")).PerformClick();
            // Each menu item changes the engine's drawing mode.
            Assert.Equal(ChartLayoutType.DirectDraw, win.App.LayoutMode);
            Assert.True(win.App.CompactLayout);
            Assert.Equal(ConnectorLineType.Hook, win.App.ConnectorType);
        }
    }

    [Fact]
    public void RightClickOnButtonDrillsDownAndBackAndHomeReturns()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            // A right press on the button drills down. cfo becomes the only top node, and the
            // table holds it and its one child.
            Down(c, Button(win, "cfo"), MouseButtons.Right);
            Assert.Equal("cfo", win.App.CurrentNodes[0].Name);
            Assert.Single(win.App.CurrentNodes);
            Assert.Equal(2, c.NodeDataByHandle.Count);

            Down(c, Button(win, "cfo"), MouseButtons.Right);
            // The same press on the drilled-down node goes back to the full tree.
            Assert.Same(win.App.SourceTree.Nodes, win.App.CurrentNodes);

            Down(c, Button(win, "cto"), MouseButtons.Right);
            Assert.Equal("cto", win.App.CurrentNodes[0].Name);
            // Home returns to the full tree from any drill level, and all 7 nodes come back.
            Call(win, "btnHome_Click", null, EventArgs.Empty);
            Assert.Same(win.App.SourceTree.Nodes, win.App.CurrentNodes);
            Assert.Equal(7, c.NodeDataByHandle.Count);
        }
    }

    [Fact]
    public void DrillStackPopsBackToTheSourceTree()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            MethodInfo drillDown = typeof(HierarchyChart).GetMethod("ToggleDrillDown", BindingFlags.Instance | BindingFlags.NonPublic);
            drillDown.Invoke(c, new object[] { win.FindNode("cto") });
            // cto's second child is ops, so the stack now holds two levels.
            drillDown.Invoke(c, new object[] { win.App.CurrentNodes[0].Nodes[1] });
            Assert.Equal("ops", win.App.CurrentNodes[0].Name);
            Assert.Equal(2, win.App.NavigationStack.Count);
            // Toggling the current top node pops one level, back to cto.
            drillDown.Invoke(c, new object[] { win.App.CurrentNodes[0] });
            Assert.Equal("cto", win.App.CurrentNodes[0].Name);
            drillDown.Invoke(c, new object[] { win.App.CurrentNodes[0] });
            Assert.Same(win.App.SourceTree.Nodes, win.App.CurrentNodes);
            Assert.Empty(win.App.NavigationStack);
        }
    }

    [Fact]
    public void DragDropMovesUnderTargetAndPastTheRootEdge()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            List<string> log = new List<string>();
            // The start handler leaves `go` as it is, so the drop goes ahead.
            win.AddNodeDragDropStart((object s, HierarchyEventArgs a, HierarchyEventArgs b, ref bool go) => log.Add("start " + a.Node.Name));
            win.AddNodeDragDropCompleted((s, a, b) => log.Add(a + ">" + b));

            Down(c, At(win, "hr"), MouseButtons.Left);
            Up(c, At(win, "cto"));
            Assert.Equal("cto", win.FindNode("hr").Parent.Name);

            Point dev = At(win, "dev");
            Down(c, dev, MouseButtons.Left);
            // A release above the chart's top edge makes dev a top-level node.
            Up(c, new Point(dev.X, -5));
            Assert.Null(win.FindNode("dev").Parent);
            // A null target prints as an empty string, hence "dev>".
            Assert.Equal(new[] { "start hr", "hr>cto", "start dev", "dev>" }, log.ToArray());
            // Past the root edge beside a node with a sibling before it is still the top level.
            Point cfo = At(win, "cfo");
            Down(c, At(win, "acc"), MouseButtons.Left);
            Up(c, new Point(cfo.X, -5));
            Assert.Null(win.FindNode("acc").Parent);

            // A sibling whose text begins with the dragged node's text is no descendant: the node moves with its children.
            win.FindNode("cfo").Text = win.FindNode("cto").Text + "s";
            Down(c, At(win, "cto"), MouseButtons.Left);
            Up(c, At(win, "cfo"));
            Assert.Equal("cfo", win.FindNode("cto").Parent.Name);
            Assert.Equal("cto", win.FindNode("ops").Parent.Name);

            // With no paint, mouse down or mouse up listener the chart still paints, hits and drops.
            c.RemoveChartPaintHandler((HierarchyPaintEventHandler)Delegate.CreateDelegate(typeof(HierarchyPaintEventHandler), win, "OnAfterRefresh"));
            c.RemoveChartMouseDownHandler((MouseEventHandler)Delegate.CreateDelegate(typeof(MouseEventHandler), win, "OnChartMouseDown"));
            c.RemoveChartMouseUpHandler((MouseEventHandler)Delegate.CreateDelegate(typeof(MouseEventHandler), win, "OnChartMouseUp"));
            using (Graphics g = c.CreateGraphics())
                c.hcControlPaint(new PaintEventArgs(g, c.ClientRectangle), 0);
            Down(c, At(win, "acc"), MouseButtons.Left);
            Up(c, At(win, "dev"));
            Assert.Equal("dev", win.FindNode("acc").Parent.Name);

            // A click whose mouse up runs inside the press leaves no drag source for the next click.
            win.AddNodeClick((s, a) => Up(c, At(win, a.Node.Name)));
            Down(c, At(win, "ops"), MouseButtons.Left);
            Down(c, At(win, "cfo"), MouseButtons.Left);
            // ops stays under cto, so the nested release left no drag source for the cfo press.
            Assert.Equal("cto", win.FindNode("ops").Parent.Name);
        }
    }

    [Fact]
    public void SiblingGapDropReordersInEveryOrientation()
    {
        foreach (OrientationType orientation in Enum.GetValues(typeof(OrientationType)))
            using (Form form = new Form())
            {
                HierarchyWin win = Open(form);
                win.GetSettings().Chart_Orientation = orientation;
                win.hierarchy1.Refresh();
                Down(win.hierarchy1, At(win, "hr"), MouseButtons.Left);
                Point cto = At(win, "cto"), cfo = At(win, "cfo");
                // The midpoint between cto and cfo is the gap between them in any orientation.
                Up(win.hierarchy1, new Point((cto.X + cfo.X) / 2, (cto.Y + cfo.Y) / 2));
                // The orientation is put into both strings, so a failure names the orientation
                // that broke.
                Assert.Equal(orientation + " 1", orientation + " " + win.FindNode("hr").Index);
            }
    }

    [Fact]
    public void DropsOnItselfOnADescendantOrCancelledLeaveTheTree()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            List<string> log = new List<string>();
            // Setting `go` to false cancels every drop that gets as far as starting.
            win.AddNodeDragDropStart((object s, HierarchyEventArgs a, HierarchyEventArgs b, ref bool go) => { log.Add("start"); go = false; });
            win.AddNodeDragDropCompleted((s, a, b) => log.Add("done"));
            string before = win.GetLoadedXml();

            Down(c, At(win, "cto"), MouseButtons.Left);
            // Dropping a node on itself, on its child, or in the gap between its children raises
            // no start event.
            Up(c, At(win, "cto"));
            Down(c, At(win, "cto"), MouseButtons.Left);
            Up(c, At(win, "dev"));
            // Nor is the gap between its own children.
            Rectangle dev = c.GetNodeBounds("dev"), ops = c.GetNodeBounds("ops");
            Down(c, At(win, "cto"), MouseButtons.Left);
            Up(c, new Point((dev.Right + ops.Left) / 2, Centre(ops).Y));
            Assert.Empty(log);
            Down(c, At(win, "hr"), MouseButtons.Left);
            Up(c, At(win, "cto"));
            // The hr drop on cto starts, is cancelled, and never completes.
            Assert.Equal(new[] { "start" }, log.ToArray());
            Assert.Equal(before, win.GetLoadedXml());
        }
    }

    [Fact]
    public void HitTestFindsTheItemFromThePositions()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            HierarchyChart c = win.hierarchy1;
            TreeNode n = win.FindNode("hr");
            // With no tag, no tag area is set aside in the node.
            n.Tag = null;
            // A single synthetic node at 100, 100 with a fixed positions string, so each point has
            // a known item.
            SortedList<string, DrawnNode> table = new SortedList<string, DrawnNode> { { "k", new DrawnNode(new Rectangle(100, 100, 100, 80), ref n, "10,10,20;40;10;3;30") } };
            // The chart's table is replaced, so hits are tested against that one node only.
            c.NodeDataByHandle = table;
            // -9 marks a point on no node, and -1 a point on the node but on no item.
            Func<int, int, int> item = (x, y) => { MouseEventArgs e = M(new Point(x, y)); HierarchyEventArgs h = c.HitTestNode(ref e); return h == null ? -9 : h.NodeItemIndex; };

            Assert.Equal(2, item(150, 141));
            Assert.Equal(1, item(115, 115));
            Assert.Equal(-1, item(180, 125));
            Assert.Equal(5, item(150, 175));
            Assert.Equal(3, item(150, 155));
            // x = 100 is the node's left edge and 250 lies past its right edge; both miss.
            Assert.Equal(-9, item(100, 141));
            Assert.Equal(-9, item(250, 141));

            n.Tag = "t";
            win.App.TagAreaRatio = 0.1f;
            // With a tag and a tag ratio of 0.1, a point near the left edge hits item 0.
            Assert.Equal(0, item(105, 141));

            // On a scrolled chart the picture is found where it is drawn, by either item test.
            n.Tag = null;
            c.SetZoomLevel(5);
            c.Refresh();
            c.AutoScrollPosition = new Point(30, 20);
            // The table is assigned again after the refresh, so the lookup runs on the synthetic
            // node.
            c.NodeDataByHandle = table;
            // Scrolled by 30, 20, the point 85, 95 is 115, 115 on the chart, which is item 1 as
            // before.
            Assert.Equal(1, item(85, 95));
            win.App.UseItemHitTest = false;
            Assert.Equal(1, item(85, 95));
        }
    }
    [Fact]
    public void PreviewHitsTheNodeAndItemDrawnUnderThePointer()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Open(form);
            Call(win, "btnPreview_Click", null, EventArgs.Empty);
            HierarchyChart p = win.GetPreviewWindow().hierarchy1;
            p.Refresh();
            // The preview draws the whole chart scaled to fit it.
            float s = Math.Min(p.Width / (float)win.App.ChartWidth, p.Height / (float)win.App.ChartHeight);
            Point hr = Point.Empty;
            foreach (DrawnNode d in p.NodeDataByHandle.Values)
            {
                // Scales the node's centre x, and its top plus the second field of its Positions,
                // into preview coordinates.
                Point at = new Point((int)((d.Rect.X + d.Rect.Width / 2) * s), (int)((d.Rect.Y + int.Parse(d.Positions.Split(';')[1])) * s));
                MouseEventArgs e = M(at);
                HierarchyEventArgs h = win.GetPreviewWindow().GetEventArgsAt(e);
                // The node name goes into both strings, so a failure says which node missed.
                Assert.Equal(d.Node.Name + " 2", h.Node.Name + " " + h.NodeItemIndex);
                if (d.Node.Name == "hr")
                    hr = at;
            }
            Down(p, hr, MouseButtons.Left);
            // A press in the preview sets the chart's current arguments to the node under it.
            Assert.Equal("hr", p.CurrentArgs.Node.Name);
        }
    }
}
