namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The window part that the charts of one engine share; it holds their tooltip settings.
    /// </summary>
    internal sealed class AppWindow
    {
        internal ToolTipSettings ToolTipSettings;

        internal AppWindow(ref ChartEngine engine)
        {
            ToolTipSettings = new ToolTipSettings(ref engine);
        }
    }
}
