namespace ZenviZo.Hierarchy
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal sealed partial class ChartEngine
    {
        /// <summary>
        /// The nodes of the shown tree, in tree order, whose title (first line), text (the other
        /// lines) or both contain the text. An empty text finds nothing.
        /// </summary>
        internal List<TreeNode> SearchNodes(string text, bool caseSensitive, SearchType type)
        {
            List<TreeNode> found = new List<TreeNode>();
            if (!string.IsNullOrEmpty(text) && CurrentNodes != null)
                SearchNodes(CurrentNodes, text, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase, type, found);
            return found;
        }

        private static void SearchNodes(TreeNodeCollection nodes, string text, StringComparison comparison, SearchType type, List<TreeNode> found)
        {
            foreach (TreeNode node in nodes)
            {
                int split = node.Text.IndexOf(ChartDefaults.NODESEPARATOR, StringComparison.Ordinal);
                string title = split < 0 ? node.Text : node.Text.Substring(0, split);
                string rest = split < 0 ? string.Empty : node.Text.Substring(split + 1);
                if (type != SearchType.TextOnly && title.IndexOf(text, comparison) >= 0
                    || type != SearchType.TitleOnly && rest.IndexOf(text, comparison) >= 0)
                    found.Add(node);
                SearchNodes(node.Nodes, text, comparison, type, found);
            }
        }

        /// <summary>
        /// Searches from the tool strip: keeps the results, makes the first one current (-1 when
        /// there is none) and shows it.
        /// </summary>
        internal void SearchAndShow(string text, bool caseSensitive, SearchType type)
        {
            SearchResults = SearchNodes(text, caseSensitive, type);
            SearchIndex = SearchResults.Count == 0 ? -1 : 0;
            ShowSearchMatch();
        }

        /// <summary>
        /// 1 moves to the next match and -1 to the previous one, stopping at the ends; 0
        /// highlights all matches (index -2).
        /// </summary>
        internal void MoveSearchMatch(int direction)
        {
            if (SearchResults == null || SearchResults.Count == 0)
                return;
            if (direction == 0)
                SearchIndex = -2;
            else
                SearchIndex = Math.Max(0, Math.Min(SearchResults.Count - 1, SearchIndex < 0 ? 0 : SearchIndex + direction));
            ShowSearchMatch();
        }

        /// <summary>
        /// Redraws the charts so the painter highlights the current match, or all matches at
        /// index -2, and scrolls the main chart to the current match after opening its parents.
        /// </summary>
        private void ShowSearchMatch()
        {
            TreeNode node = SearchIndex >= 0 ? SearchResults[SearchIndex] : null;
            for (TreeNode parent = node == null ? null : node.Parent; parent != null; parent = parent.Parent)
                parent.Expand();
            RefreshChart();
            if (node == null || HostedCharts.Count == 0)
                return;
            HierarchyChart chart = HostedCharts[0];
            if (chart.NodeDataByHandle != null && chart.NodeDataByHandle.ContainsKey(node.Handle.ToString()))
            {
                HierarchyEventArgs args = new HierarchyEventArgs(node);
                chart.ScrollNodeIntoView(ref chart, ref args);
            }
        }

        /// <summary>
        /// Draws the whole chart into an image of the given size and saves it; returns "" or the
        /// error text.
        /// </summary>
        internal string ExportImage(string filePath, ImageFormat format, int width, int height)
        {
            Bitmap image;
            string error = ExportImage(width, height, out image);
            if (error.Length != 0)
                return error;
            using (image)
            {
                try
                {
                    image.Save(filePath, format);
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return string.Empty;
        }
    }
}
