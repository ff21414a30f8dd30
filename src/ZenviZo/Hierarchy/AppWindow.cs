namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The window part that the charts of one engine share; it holds their tooltip settings.
    /// </summary>
    internal sealed class AppWindow
    {
        internal ToolTipSettings qt;

        internal AppWindow(ref ChartEngine engine)
        {
            qt = new ToolTipSettings(ref engine);
        }
    }
}
