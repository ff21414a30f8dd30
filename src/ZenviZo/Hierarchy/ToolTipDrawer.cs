namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The type of ToolTipSettings' drawer field, which nothing uses yet.
    /// </summary>
    internal sealed class ToolTipDrawer
    {
    }
}
