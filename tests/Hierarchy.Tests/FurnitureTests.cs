/*
 * Checks the WinForms host control's furniture: the zoom slider and wheel, the preview pane and
 * its grip, full screen, run-time move and resize, and the tool strips around the chart. Each test
 * builds a form with `Show`, then drives the control through its public methods or through private
 * handlers reached by reflection with `Call` and `Get`. A test asserts both the visible result
 * (sizes, parents, visibility) and the private fields that hold the state.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenviZo.Hierarchy;

/// <summary>
/// The WinForms control's zoom, preview pane, full screen, run-time move and resize, and tool strips.
/// </summary>
public class FurnitureTests
{
    /// <summary>
    /// Flags for reflection lookups, so that private handlers and fields are found as well as
    /// public ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static object Call(object o, string name, params object[] args)
    {
        // Invokes an instance method by name. If no method has that name, `GetMethod` returns null
        // and the call throws `NullReferenceException`.
        return o.GetType().GetMethod(name, Any).Invoke(o, args);
    }

    static object Get(object o, string name)
    {
        // Reads an instance field by name, public or private. The result is boxed, so tests
        // compare it with `Assert.Equal` against an int or float.
        return o.GetType().GetField(name, Any).GetValue(o);
    }

    static MouseEventArgs Mouse(int x, int y, int delta = 0)
    {
        // Left button, one click; a nonzero delta makes the event usable as a wheel turn.
        return new MouseEventArgs(MouseButtons.Left, 1, x, y, delta);
    }

    /// <summary>
    /// Shows the form with a 500 by 300 control at 10,10 inside a panel.
    /// </summary>
    static HierarchyWin Show(Form form)
    {
        form.Size = new Size(800, 600);
        Panel panel = new Panel { Bounds = new Rectangle(0, 0, 700, 500) };
        HierarchyWin win = new HierarchyWin { Bounds = new Rectangle(10, 10, 500, 300) };
        panel.Controls.Add(win);
        form.Controls.Add(panel);
        form.Show();
        // Lets the form handle its pending messages so the control has its handle and layout
        // before the test drives it.
        Application.DoEvents();
        return win;
    }

    [Fact]
    public void ZoomFollowsSliderWheelAndPercentWithinBounds()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            win.SetZoomPercent(9);
            win.SetZoomPercent(51);
            // Neither 9 nor 51 is taken, so the percent is still 30.
            Assert.Equal(30, win.GetZoomPercent());
            win.SetZoomPercent(20);
            win.SetSliderPosition(21);
            // After the zoom percent is set to 20, a slider position of 21 leaves the slider value
            // at 1.
            Assert.Equal(1, win.GetSliderValue());
            win.SetSliderPosition(15);
            // Setting the slider position writes straight through to the chart's private zoom
            // level.
            Assert.Equal(15, Get(win.hierarchy1, "zoomLevel"));
            // A user change on the bar: one large step, held at the zoom percent.
            Call(win.ZoomSlider, "OnKeyDown", new KeyEventArgs(Keys.PageUp));
            Assert.Equal(20, Get(win.hierarchy1, "zoomLevel"));
            // A wheel delta of -240 takes the level from 20 down to 18, and the slider follows.
            Call(win.hierarchy1, "OnMouseWheel", Mouse(5, 5, -240));
            Assert.Equal(18, win.GetSliderValue());
            Assert.Equal(18, Get(win.hierarchy1, "zoomLevel"));
            win.App.Scrollable = false;
            // Once the engine is not scrollable, the wheel no longer changes the slider.
            Call(win.hierarchy1, "OnMouseWheel", Mouse(5, 5, -120));
            Assert.Equal(18, win.GetSliderValue());
            win.SetZoomVisible(false);
            Assert.False(win.ZoomSlider.Visible);
        }
    }

    [Fact]
    public void PreviewButtonOpensSecondWindowOnSameEngine()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            object sender = null;
            // Records which window raised the after-refresh event, so the test can check that the
            // preview forwards to the host's handlers.
            HierarchyPaintEventHandler handler = (s, r, g) => sender = s;
            win.AddAfterRefresh(handler);
            // The click handler ignores its sender, so null is passed.
            Call(win, "btnPreview_Click", null, EventArgs.Empty);
            HierarchyWin preview = win.GetPreviewWindow();
            Assert.True(win.IsPreviewActive());
            Assert.Same(win.App, preview.App);
            // The preview's chart is registered as the engine's second hosted chart, next to the
            // host's own.
            Assert.Same(preview.hierarchy1, win.App.HostedCharts[1]);
            Assert.Equal(1, preview.hierarchy1.PreviewMode);
            // 200 by 120 is 40 percent of the 500 by 300 control.
            Assert.Equal(new Size(200, 120), preview.Parent.Size);
            using (Graphics g = win.GetPreviewGraphics())
                Assert.NotNull(g);
            Call(preview, "OnAfterRefresh", preview, Rectangle.Empty, null);
            Assert.Same(preview, sender);
            // The host may drop its handler while the preview still forwards to it.
            win.RemoveAfterRefresh(handler);
            // With no handler left, this raise must still finish without an exception.
            Call(preview, "OnAfterRefresh", preview, Rectangle.Empty, null);

            win.SetPreviewPercent(9);
            win.SetPreviewPercent(51);
            // 9 and 51 are both refused, so the percent stays at 40.
            Assert.Equal(40, win.GetPreviewPercent());
            win.SetPreviewPercent(20);
            // 20 percent of 500 by 300 gives 100 by 60.
            Assert.Equal(new Size(100, 60), win.GetPreviewWindow().Parent.Size);

            win.TogglePreviewPanel();
            // Toggling the panel builds a new preview window. Its chart takes slot 1 instead of
            // being added, so the count stays at 2.
            Assert.NotSame(preview, win.GetPreviewWindow());
            Assert.Same(win.GetPreviewWindow().hierarchy1, win.App.HostedCharts[1]);
            Assert.Equal(2, win.App.HostedCharts.Count);
            Call(win, "btnPreview_Click", null, EventArgs.Empty);
            Assert.False(win.IsPreviewActive());
            // A second click on the preview button turns the preview off and hides its pane.
            Assert.False(win.GetPreviewWindow().Parent.Visible);
        }
    }

    [Fact]
    public void PreviewGripResizesBetweenQuarterAndThreeQuarters()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            Call(win, "btnPreview_Click", null, EventArgs.Empty);
            Control pane = win.GetPreviewWindow().Parent;
            // Pressing the grip starts a drag; the moves that follow change the share only while
            // it is held.
            Call(win, "PreviewGrip_MouseDown", null, Mouse(0, 0));
            Call(win, "PreviewGrip_MouseMove", null, Mouse(0, -30));
            // Moving 30 pixels up from the opening 0.4 gives 0.5, which is half of 500 by 300.
            Assert.Equal(0.5f, win.m_fPreviewPercent);
            Assert.Equal(new Size(250, 150), pane.Size);
            win.m_fPreviewPercent = 0.75f;
            Call(win, "PreviewGrip_MouseMove", null, Mouse(0, -30));
            // 0.75 is the top of the range, so a further upward move leaves it there.
            Assert.Equal(0.75f, win.m_fPreviewPercent);
            win.m_fPreviewPercent = 0.25f;
            Call(win, "PreviewGrip_MouseMove", null, Mouse(0, 30));
            // 0.25 is the bottom of the range, so a further downward move leaves it there.
            Assert.Equal(0.25f, win.m_fPreviewPercent);
            Call(win, "PreviewGrip_MouseUp", null, Mouse(0, 0));
            Call(win, "PreviewGrip_MouseMove", null, Mouse(0, -30));
            // After mouse up the grip no longer drags, so the move changes nothing.
            Assert.Equal(0.25f, win.m_fPreviewPercent);
        }
    }

    [Fact]
    public void FullScreenMovesControlOverFormAndBack()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            Control panel = win.Parent;
            // Full screen moves the control out of its panel and onto the form itself.
            win.SetFullScreenState(true);
            Assert.Same(form, win.Parent);
            Assert.Equal(new Rectangle(0, 0, form.Width - 8, form.Height - 34), win.Bounds);
            // Asking for full screen again while already in it keeps the form as the parent.
            win.SetFullScreenState(true);
            Assert.Same(form, win.Parent);
            win.SetFullScreenState(false);
            Assert.Same(panel, win.Parent);
            // Leaving full screen puts the control back in the same panel, at the bounds it had
            // before.
            Assert.Equal(new Rectangle(10, 10, 500, 300), win.Bounds);
        }
    }

    [Fact]
    public void MovableResizableControlFollowsDragWithinRange()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            HierarchySettings s = win.GetSettings();
            // The relayed event names are hidden keys that no control exposes, so the first
            // Attach throws; the watcher is already made by then.
            Assert.IsType<NullReferenceException>(Record.Exception(() => { s.Chart_Resizable = true; }));
            s.Chart_Movable = true;
            // The watcher is created even though Attach threw while the resizable flag was being
            // set.
            Assert.NotNull(win.messageWatcher);
            Assert.Equal(DockStyle.None, win.Dock);
            // A movable control is undocked and shows its resize button.
            Assert.True(((Control)Get(win, "btnResize")).Visible);

            Call(win, "OnMouseDown", Mouse(100, 100));
            Call(win, "OnMouseMove", Mouse(130, 120));
            Call(win, "OnMouseUp", Mouse(130, 120));
            // The drag offset of 30, 20 moves the control from 10, 10 to 40, 30.
            Assert.Equal(new Point(40, 30), win.Location);
            Call(win, "OnMouseDown", Mouse(100, 100));
            Call(win, "OnMouseMove", Mouse(5000, 5000));
            Call(win, "OnMouseUp", Mouse(0, 0));
            // A far drag is held at 600, 600.
            Assert.Equal(new Point(600, 600), win.Location);

            // A press at 498, 298 is near the bottom-right corner of the 500 by 300 control, so
            // the drag resizes rather than moves.
            Call(win, "OnMouseDown", Mouse(498, 298));
            Call(win, "OnMouseMove", Mouse(5000, 5000));
            // Growth is held at 1200 by 900, and the shrink below is held at 50 by 50.
            Assert.Equal(new Size(1200, 900), win.Size);
            Call(win, "OnMouseMove", Mouse(-5000, -5000));
            Call(win, "OnMouseUp", Mouse(0, 0));
            Assert.Equal(new Size(50, 50), win.Size);

            Call(win, "btnResize_MouseDown", null, Mouse(0, 0));
            Call(win, "btnResize_MouseMove", null, Mouse(20, 10));
            Call(win, "btnResize_MouseUp", null, Mouse(0, 0));
            // A drag of 20, 10 on the resize button grows 50 by 50 to 70 by 60.
            Assert.Equal(new Size(70, 60), win.Size);

            // The preview shares the settings; opening it leaves this chart movable and resizable.
            Call(win, "btnPreview_Click", null, EventArgs.Empty);
            Assert.True(s.Chart_Movable && s.Chart_Resizable);
            Assert.True(((Control)Get(win, "btnResize")).Visible);
        }
        // A relay whose parent's On method throws leaves the next raise broadcast.
        HierarchyWin inner = new HierarchyWin();
        ThrowingPanel root = new ThrowingPanel();
        root.Controls.Add(inner);
        int broadcasts = 0;
        using (EventBroadcastProvider relay = EventBroadcastProvider.Attach(root, "Click"))
        {
            relay.AddBroadcastHandler((o, a) => broadcasts++);
            // The first click reaches the panel's throwing handler, so the raise fails.
            Assert.NotNull(Record.Exception(() => Call(inner.hierarchy1, "OnClick", EventArgs.Empty)));
            Call(inner.hierarchy1, "OnClick", EventArgs.Empty);
            // Only the second raise reached the broadcast, so the count is one.
            Assert.Equal(1, broadcasts);
        }
    }

    /// <summary>
    /// A panel whose first click throws.
    /// </summary>
    class ThrowingPanel : Panel
    {
        /// <summary>
        /// Set on the first click, so every later click returns quietly.
        /// </summary>
        bool thrown;

        protected override void OnClick(EventArgs e)
        {
            if (thrown)
                return;
            thrown = true;
            throw new InvalidOperationException();
        }
    }

    [Fact]
    public void ChartMakesRoomForVisibleStrips()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            win.GetSettings().ShowToolBar = true;
            int menu = win.GetMenuToolStrip().Height;
            // With the tool bar on, the chart starts below the menu strip and loses its height.
            Assert.Equal(new Rectangle(0, menu, 500, 300 - menu), win.hierarchy1.Bounds);
            win.GetStatusStrip().Items.Add("status");
            win.GetStatusStrip().Visible = true;
            win.GetTopToolStrip().Visible = true;
            int status = win.GetStatusStrip().Height, top = win.GetTopToolStrip().Height;
            Assert.True(status > 0);
            // The chart now sits between the top strips and the status strip, with the three
            // heights taken off.
            Assert.Equal(new Rectangle(0, top + menu, 500, 300 - top - menu - status), win.hierarchy1.Bounds);

            HierarchyToolStrip left = new HierarchyToolStrip();
            win.SetLeftToolStrip(left);
            Assert.Same(win, left.Parent);
            // The left strip pushes the chart right by its own width.
            Assert.Equal(left.Width, win.hierarchy1.Left);
            win.Height += 100;
            // Growing the control by 100 grows the chart by the same 100, since the strip heights
            // stay fixed.
            Assert.Equal(400 - top - menu - status, win.hierarchy1.Height);
        }
    }

    [Fact]
    public void LicenceLinkShowsWhileProviderRefuses()
    {
        using (Form form = new Form())
        {
            HierarchyWin win = Show(form);
            // With no licence object set, the licence link stays visible.
            Assert.Null(Get(win, "license"));
            Assert.True(((Control)Get(win, "llblUni")).Visible);
        }
    }
}
