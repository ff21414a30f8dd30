internal sealed class LayoutOptions
{
	public bool AutoLayout;

	public bool Animate;

	public ZenviZo.Hierarchy.ChartLayoutType LayoutType;

	public ZenviZo.Hierarchy.ConnectorLineType ConnectorType;

	public bool ShowLabels;

	public bool ShowShadows;

	public bool AllowDrag;

	public bool SnapToGrid;

	/// <summary>
	/// 1 means unscaled. The other fields start at false or the enum's zero value.
	/// </summary>
	public float Zoom = 1f;
}
