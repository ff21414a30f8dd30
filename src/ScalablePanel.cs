/*
 * A transparent control that draws a full-screen or exit-full-screen icon stretched over its whole
 * area, and whose Embed method moves another control into a host and back again. Embed works as a
 * toggle on the Embedded flag. The first call records the control's bounds and parent and makes it
 * fill the host. The next call puts it back, so calls should alternate with the same control and
 * host.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class ScalablePanel : UserControl
{
	private IContainer components;

	/// <summary>
	/// Chooses both the branch Embed takes and which icon the paint handler draws.
	/// </summary>
	internal bool Embedded;

	private Point originalLocation;

	private Rectangle originalBounds;

	private Control originalParent;

	private Point hostLocation;

	private Rectangle hostBounds;

	public ScalablePanel()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		BackColor = Color.Transparent;
		base.Name = StringTable.GetString(1336512235);
		Paint += OnPanelPaint;
		MouseEnter += OnPanelMouseEnter;
		ResumeLayout(false);
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams createParams = base.CreateParams;
			createParams.ExStyle |= 32;
			return createParams;
		}
	}

	/// <summary>
	/// Left empty so no background is filled, which with the transparent BackColor leaves what lies
	/// behind the panel visible under the icon.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
	}

	/// <summary>
	/// Redraws the parent's area beneath this panel, children included, so the backdrop of a
	/// transparent panel is repainted.
	/// </summary>
	protected void InvalidateParent()
	{
		if (base.Parent != null)
		{
			base.Parent.Invalidate(new Rectangle(base.Location, base.Size), invalidateChildren: true);
		}
	}

	public bool GetEmbedded()
	{
		return Embedded;
	}

	/// <summary>
	/// Changes only the flag and moves no control, so the next Embed call takes whichever branch
	/// this value selects.
	/// </summary>
	public void SetEmbedded(bool embedded)
	{
		Embedded = embedded;
	}

	public void Embed(Control host, Control control)
	{
		if (Embedded)
		{
			// Restoring depends on an earlier embedding call, since originalParent is only
			// assigned there.
			host.Controls.Remove(control);
			originalParent.Controls.Add(control);
			control.BringToFront();
			if (hostBounds != host.Bounds)
			{
				float shrinkX = 0f;
				float shrinkY = 0f;
				float shrinkWidth = 0f;
				float shrinkHeight = 0f;
				if (hostBounds != host.Bounds)
				{
					// Only the host's size change is carried over, because shrinkX and shrinkY
					// stay zero and X and Y keep their values. Example: with an original width of
					// 400 and a host width of 1000 at embedding but 900 now, the new width is 400
					// * (1 - 100 / 400) = 300.
					shrinkWidth = hostBounds.Width - host.Bounds.Width;
					shrinkHeight = hostBounds.Height - host.Bounds.Height;
				}
				originalBounds = new Rectangle(originalLocation.X == 0 ? originalBounds.X : (int)(originalBounds.X * (1f - shrinkX / originalLocation.X)), originalLocation.Y == 0 ? originalBounds.Y : (int)(originalBounds.Y * (1f - shrinkY / originalLocation.Y)), (int)(originalBounds.Width * (1f - shrinkWidth / originalBounds.Width)), (int)(originalBounds.Height * (1f - shrinkHeight / originalBounds.Height)));
			}
			control.Location = originalLocation;
			control.Bounds = originalBounds;
		}
		else
		{
			// The control must already have a parent, since it is removed from that parent.
			originalLocation = control.Location;
			originalBounds = control.Bounds;
			originalParent = control.Parent;
			originalParent.Controls.Remove(control);
			host.Controls.Add(control);
			control.BringToFront();
			hostLocation = host.Location;
			hostBounds = host.Bounds;
			control.Bounds = hostBounds;
			control.Location = new Point(0, 0);
			// The control sits at the host's top-left corner, sized to the host's recorded bounds
			// less 8 pixels in width and 34 in height.
			control.Width -= 8;
			control.Height -= 34;
		}
		Embedded = !Embedded;
		Refresh();
	}

	private void OnPanelPaint(object sender, PaintEventArgs e)
	{
		if (Embedded)
		{
			Bitmap image = ImageResources.ExitFullScreenImage();
			e.Graphics.DrawImage(image, 0, 0, base.Width, base.Height);
			// Each resource read is a new bitmap, so it is freed once drawn.
			image.Dispose();
		}
		else
		{
			using (Bitmap image = ImageResources.FullScreenImage())
				e.Graphics.DrawImage(image, 0, 0, base.Width, base.Height);
		}
	}

	/// <summary>
	/// Repaints when the mouse enters so the icon is drawn again.
	/// </summary>
	private void OnPanelMouseEnter(object sender, EventArgs e)
	{
		Refresh();
	}
}
