namespace ZenviZo.Hierarchy {
    /// <summary>
    /// Alternate text, drill-down settings and saved layout of the web chart.
    /// The starting values match the DefaultValue attributes of the HierarchyWeb properties.
    /// </summary>
    internal sealed class AppearanceSettings {
        public string Text = "Hierarchy Chart";
        public DrillDownModeType Mode = DrillDownModeType.Inactive;
        public string URL = string.Empty;
        public string Target = string.Empty;

        /// <summary>
        /// Null until the context menu settings are saved or read.
        /// </summary>
        public LayoutOptions Layout;

        public AppearanceSettings() {
        }
    }
}
