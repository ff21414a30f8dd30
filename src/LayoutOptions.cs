/// <summary>
/// Plain settings bag: expand or collapse flags, layout and connector type, tooltip and
/// transparency switches, and a zoom starting at 1.
/// </summary>
internal sealed class LayoutOptions
{
	public bool ExpandAll;

	public bool CollapseAll;

	public ZenviZo.Hierarchy.ChartLayoutType LayoutType;

	public ZenviZo.Hierarchy.ConnectorLineType ConnectorType;

	public bool TrackBranchExpanding;

	public bool ShowNodeToolTip;

	public bool TransparentSafe;

	public bool Transparent;

	public float Zoom = 1f;
}
