using System.Drawing;
using System.Windows.Forms;

internal sealed partial class TooltipStyle
{
	static readonly Color BorderColor = Color.DimGray;

	Font toolTipFont = new Font(SystemFonts.DefaultFont, FontStyle.Regular);

	Size toolTipSize = new Size(200, 60);

	Color borderColor = BorderColor;

	bool transparent;

	void HierarchyToolTip_Popup(object sender, PopupEventArgs e)
	{
		e.ToolTipSize = toolTipSize;
	}

	void HierarchyToolTip_Draw(object sender, DrawToolTipEventArgs e)
	{
		e.Graphics.FillRectangle(backBrush, e.Bounds);
		e.Graphics.DrawString(e.ToolTipText, toolTipFont, foreBrush, e.Bounds, _format);
	}

	internal Size GetSize() { return toolTipSize; }

	internal void SetSize(Size value) { toolTipSize = value; }

	internal Color GetBorderColor() { return borderColor; }

	internal void SetBorderColor(Color value) { borderColor = value; }

	internal bool GetTransparent() { return transparent; }

	internal void SetTransparent(bool value) { transparent = value; }
}
