using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// Moves the control by dragging it and resizes it by its right and bottom border at run time,
    /// within the settings' Chart_ResizeRange. It listens to the control's own mouse events, which
    /// the broadcast providers raise again for the chart inside it.
    /// </summary>
    internal sealed class MessageWatcher
    {
        /// <summary>
        /// How near the right or bottom edge, in pixels, a press starts a resize.
        /// </summary>
        private const int Border = 6;

        private readonly HierarchyWin owner;
        private Point downPoint;
        private Size downSize;
        private bool moving;
        private bool sizingRight;
        private bool sizingBottom;

        /// <summary>
        /// With start true the control's mouse events are watched from now on; the preview
        /// (a non-zero preview mode) is never watched.
        /// </summary>
        internal MessageWatcher(HierarchyWin owner, bool start, int previewMode)
        {
            this.owner = owner;
            if (!start || previewMode != 0)
                return;
            owner.MouseDown += OnMouseDown;
            owner.MouseMove += OnMouseMove;
            owner.MouseUp += OnMouseUp;
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            bool resizable = owner.App.ChartResizable;
            sizingRight = resizable && e.X >= owner.Width - Border;
            sizingBottom = resizable && e.Y >= owner.Height - Border;
            moving = !sizingRight && !sizingBottom && owner.App.ChartMovable;
            downPoint = e.Location;
            downSize = owner.Size;
            if (sizingRight || sizingBottom)
                owner.Cursor = sizingRight && sizingBottom ? Cursors.SizeNWSE : sizingRight ? Cursors.SizeWE : Cursors.SizeNS;
            else if (moving)
                owner.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// A resize follows the pointer from where it was pressed, since the control stays put; a
        /// move adds the pointer's offset from the press, since the control moves with it.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            HierarchyRange range = owner.GetSettings().Chart_ResizeRange;
            if (sizingRight)
                owner.Width = Clamp(downSize.Width + e.X - downPoint.X, range.MinimumWidth, range.MaximumWidth);
            if (sizingBottom)
                owner.Height = Clamp(downSize.Height + e.Y - downPoint.Y, range.MinimumHeight, range.MaximumHeight);
            if (moving)
                owner.Location = new Point(
                    Clamp(owner.Left + e.X - downPoint.X, range.MinimumLeft, range.MaximumLeft),
                    Clamp(owner.Top + e.Y - downPoint.Y, range.MinimumTop, range.MaximumTop));
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (!moving && !sizingRight && !sizingBottom)
                return;
            moving = sizingRight = sizingBottom = false;
            owner.Cursor = Cursors.Default;
        }

        private static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
