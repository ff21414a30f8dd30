namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// Moves the control by dragging it and resizes it by its border at run time.
    /// </summary>
    internal sealed class MessageWatcher
    {
        internal MessageWatcher(HierarchyWin owner, bool active, int previewMode)
        {
        }
    }
}
