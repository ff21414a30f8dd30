namespace ZenviZo.Hierarchy
{
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        internal List<TreeNode> SearchNodes(string text, bool caseSensitive, SearchType type)
        {
            return new List<TreeNode>();
        }

        internal void jf(string text, bool caseSensitive, SearchType type)
        {
        }

        internal void je(int direction)
        {
        }

        internal string ExportImage(string filePath, ImageFormat format, int width, int height)
        {
            return string.Empty;
        }
    }
}
