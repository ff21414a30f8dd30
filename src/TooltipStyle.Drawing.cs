using System.Drawing;
using System.Windows.Forms;
using ZenviZo.Hierarchy;

internal sealed partial class TooltipStyle
{
	static readonly Color BorderColor = Color.DimGray;

	Font toolTipFont = new Font(SystemFonts.DefaultFont, FontStyle.Regular);

	bool transparent;

	/// <summary>
	/// The picture of the node that the tooltip shows; without one the tooltip text is drawn.
	/// </summary>
	internal Image NodePicture;

	/// <summary>
	/// Every tooltip takes the size set for the box, whatever its text.
	/// </summary>
	void HierarchyToolTip_Popup(object sender, PopupEventArgs e)
	{
		e.ToolTipSize = toolTipSize;
	}

	/// <summary>
	/// Draws the node picture over the whole box. A transparent tooltip leaves out the background
	/// and the frame, so only the node shows.
	/// </summary>
	void HierarchyToolTip_Draw(object sender, DrawToolTipEventArgs e)
	{
		boundingRect = e.Bounds;
		textRect = Rectangle.Inflate(boundingRect, -toolTipPadding, 0);
		if (!transparent)
			e.Graphics.FillRectangle(backBrush, boundingRect);
		if (NodePicture != null)
			e.Graphics.DrawImage(NodePicture, boundingRect);
		else
			e.Graphics.DrawString(e.ToolTipText, toolTipFont, foreBrush, textRect, _format);
		if (!transparent)
			using (Pen pen = new Pen(frameBrush))
				e.Graphics.DrawRectangle(pen, boundingRect.X, boundingRect.Y, boundingRect.Width - 1, boundingRect.Height - 1);
	}

	internal Size GetSize() { return toolTipSize; }

	/// <summary>
	/// Each side is kept within 50-500; a size outside is refused and the old one stays.
	/// </summary>
	internal void SetSize(Size value)
	{
		if (ChartEngine.EnsureRange("Size", value.Width, 50, 500) && ChartEngine.EnsureRange("Size", value.Height, 50, 500))
			toolTipSize = value;
	}

	internal Color GetBorderColor() { return ((SolidBrush)frameBrush).Color; }

	internal void SetBorderColor(Color value)
	{
		frameBrush.Dispose();
		frameBrush = new SolidBrush(value);
	}

	internal bool GetTransparent() { return transparent; }

	internal void SetTransparent(bool value) { transparent = value; }
}
