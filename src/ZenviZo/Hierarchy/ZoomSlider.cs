using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenviZo.Hierarchy
{
	/// <summary>
	/// The horizontal zoom bar of the chart window. Its value runs from 1 up to a maximum and is
	/// changed by dragging the thumb, clicking the bar, the arrow and page keys, or the mouse wheel.
	/// </summary>
	internal class ZoomSlider : Control
	{
		#region Fields
		private const int Minimum = 1;
		private int value = Minimum;
		/// <summary>
		/// Starts at the wheel zoom's upper bound (HierarchyChart_MouseWheel).
		/// </summary>
		private int maximum = ChartDefaults.MaximumZoom;
		private uint smallChange = 1u;
		private uint largeChange = 5u;
		private Size barRoundSize = new Size(8, 8);
		private Size thumbRoundSize = new Size(8, 8);
		private Color thumbInnerColor = Color.Yellow;
		private Color thumbOuterColor = Color.Orange;
		private Color thumbPenColor = Color.Gold;
		private bool drawFocusRectangle;
		/// <summary>
		/// Set while the thumb is dragged; dragOffset is where the thumb was grabbed.
		/// </summary>
		private bool dragging;
		private int dragOffset;
		private ScrollEventHandler scroll;
		#endregion

		public ZoomSlider()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		#region Setters and getters
		/// <summary>
		/// Sets the rounding size of the bar's corners.
		/// </summary>
		public void SetBarRoundSize(Size value)
		{
			this.barRoundSize = value;
			this.Invalidate();
		}

		/// <summary>
		/// Sets whether a focus rectangle is drawn while the bar has the focus.
		/// </summary>
		public void SetDrawFocusRectangle(bool value)
		{
			this.drawFocusRectangle = value;
			this.Invalidate();
		}

		/// <summary>
		/// Sets the step of a bar click and of PageUp/PageDown.
		/// </summary>
		public void SetLargeChange(uint value)
		{
			this.largeChange = value;
		}

		/// <summary>
		/// Sets the step of the arrow keys and of one wheel notch.
		/// </summary>
		public void SetSmallChange(uint value)
		{
			this.smallChange = value;
		}

		/// <summary>
		/// Sets the colour at the thumb's centre.
		/// </summary>
		public void SetThumbInnerColor(Color value)
		{
			this.thumbInnerColor = value;
			this.Invalidate();
		}

		/// <summary>
		/// Sets the colour at the thumb's edge.
		/// </summary>
		public void SetThumbOuterColor(Color value)
		{
			this.thumbOuterColor = value;
			this.Invalidate();
		}

		/// <summary>
		/// Sets the colour of the thumb's outline.
		/// </summary>
		public void SetThumbPenColor(Color value)
		{
			this.thumbPenColor = value;
			this.Invalidate();
		}

		/// <summary>
		/// Sets the rounding size of the thumb's corners.
		/// </summary>
		public void SetThumbRoundSize(Size value)
		{
			this.thumbRoundSize = value;
			this.Invalidate();
		}

		/// <summary>
		/// Adds a handler called whenever the user changes the value.
		/// </summary>
		public void AddScrollHandler(ScrollEventHandler handler)
		{
			this.scroll += handler;
		}

		/// <summary>
		/// Sets the value, held between 1 and the maximum. Scroll is not raised.
		/// </summary>
		public void SetValue(int value)
		{
			this.value = this.Clamp(value);
			this.Invalidate();
		}

		/// <summary>
		/// Returns the value.
		/// </summary>
		public int GetValue()
		{
			return this.value;
		}

		/// <summary>
		/// Sets the maximum; the value is pulled down to it if it lies above. Scroll is not raised.
		/// </summary>
		public void SetMaximum(int value)
		{
			this.maximum = value;
			this.value = this.Clamp(this.value);
			this.Invalidate();
		}
		#endregion

		#region Layout
		private int Clamp(int v)
		{
			return Math.Max(Minimum, Math.Min(this.maximum, v));
		}

		/// <summary>
		/// How far the thumb's left edge can travel; the thumb is a square as high as the bar.
		/// </summary>
		private int TrackLength
		{
			get { return this.ClientSize.Width - this.ClientSize.Height; }
		}

		private Rectangle ThumbRect
		{
			get
			{
				int range = this.maximum - Minimum;
				int x = (range <= 0 || this.TrackLength <= 0) ? 0 : (this.value - Minimum) * this.TrackLength / range;
				return new Rectangle(x, 0, this.ClientSize.Height, this.ClientSize.Height);
			}
		}

		/// <summary>
		/// Returns the value whose thumb has its left edge at x.
		/// </summary>
		private int ValueAt(int x)
		{
			if (this.TrackLength <= 0)
				return this.value;
			return this.Clamp(Minimum + (int)Math.Round((double)x * (this.maximum - Minimum) / this.TrackLength));
		}

		private static GraphicsPath RoundRect(Rectangle r, Size round)
		{
			GraphicsPath path = new GraphicsPath();
			int w = Math.Min(round.Width, r.Width);
			int h = Math.Min(round.Height, r.Height);
			if (w <= 0 || h <= 0)
			{
				path.AddRectangle(r);
				return path;
			}
			path.AddArc(r.X, r.Y, w, h, 180, 90);
			path.AddArc(r.Right - w, r.Y, w, h, 270, 90);
			path.AddArc(r.Right - w, r.Bottom - h, w, h, 0, 90);
			path.AddArc(r.X, r.Bottom - h, w, h, 90, 90);
			path.CloseFigure();
			return path;
		}
		#endregion

		#region Painting
		/// <summary>
		/// Outside the rounded bar the parent's colour shows.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.Clear(this.Parent != null ? this.Parent.BackColor : SystemColors.Control);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle bar = new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
			using (GraphicsPath path = RoundRect(bar, this.barRoundSize))
			using (Brush brush = new SolidBrush(this.BackColor))
			using (Pen pen = new Pen(ControlPaint.Dark(this.BackColor)))
			{
				g.FillPath(brush, path);
				g.DrawPath(pen, path);
			}

			Rectangle thumb = this.ThumbRect;
			thumb.Width -= 1;
			thumb.Height -= 1;
			if (thumb.Width > 0 && thumb.Height > 0)
			{
				using (GraphicsPath path = RoundRect(thumb, this.thumbRoundSize))
				using (PathGradientBrush brush = new PathGradientBrush(path))
				using (Pen pen = new Pen(this.thumbPenColor))
				{
					brush.CenterColor = this.thumbInnerColor;
					brush.SurroundColors = new Color[] { this.thumbOuterColor };
					g.FillPath(brush, path);
					g.DrawPath(pen, path);
				}
			}

			if (this.drawFocusRectangle && this.Focused)
				ControlPaint.DrawFocusRectangle(g, this.ClientRectangle);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
		}
		#endregion

		#region User input
		/// <summary>
		/// Sets the value as the user asked and raises Scroll when it changed.
		/// </summary>
		private void ChangeValue(int newValue, ScrollEventType type)
		{
			int oldValue = this.value;
			newValue = this.Clamp(newValue);
			if (newValue == oldValue)
				return;
			this.value = newValue;
			this.Invalidate();
			if (this.scroll != null)
				this.scroll(this, new ScrollEventArgs(type, oldValue, newValue, ScrollOrientation.HorizontalScroll));
		}

		/// <summary>
		/// Pressing the thumb starts a drag; pressing the bar beside it moves one large step toward
		/// the press.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Focus();
			if (e.Button != MouseButtons.Left)
				return;
			Rectangle thumb = this.ThumbRect;
			if (thumb.Contains(e.Location))
			{
				this.dragging = true;
				this.dragOffset = e.X - thumb.X;
			}
			else if (e.X < thumb.X)
				this.ChangeValue(this.value - (int)this.largeChange, ScrollEventType.LargeDecrement);
			else
				this.ChangeValue(this.value + (int)this.largeChange, ScrollEventType.LargeIncrement);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.dragging)
				this.ChangeValue(this.ValueAt(e.X - this.dragOffset), ScrollEventType.ThumbTrack);
		}

		/// <summary>
		/// Releasing the button ends a drag; the value was already taken while moving.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.dragging = false;
		}

		/// <summary>
		/// One notch moves one small step; a positive delta raises the value, as the chart's wheel zoom does.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int notches = e.Delta / SystemInformation.MouseWheelScrollDelta;
			this.ChangeValue(this.value + notches * (int)this.smallChange,
				notches > 0 ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement);
		}

		/// <summary>
		/// The arrow keys stay with the bar instead of moving the focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Right/Up and Left/Down move one small step; PageUp and PageDown one large step.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Right:
				case Keys.Up:
					this.ChangeValue(this.value + (int)this.smallChange, ScrollEventType.SmallIncrement);
					break;
				case Keys.Left:
				case Keys.Down:
					this.ChangeValue(this.value - (int)this.smallChange, ScrollEventType.SmallDecrement);
					break;
				case Keys.PageUp:
					this.ChangeValue(this.value + (int)this.largeChange, ScrollEventType.LargeIncrement);
					break;
				case Keys.PageDown:
					this.ChangeValue(this.value - (int)this.largeChange, ScrollEventType.LargeDecrement);
					break;
			}
		}
		#endregion
	}
}
