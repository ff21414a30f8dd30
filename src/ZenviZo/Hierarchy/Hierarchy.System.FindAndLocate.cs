using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
namespace ZenviZo.Hierarchy
{       
    /// <summary>
    /// Hierarchy free implementation of search and locate nodes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class HierarchyTools
    {
        #region Properties
        ChartEngine engine;
        #endregion
        #region Public Interface
        internal HierarchyTools(ref ChartEngine engine){this.engine = engine;}      

        /// <summary>
        /// Gets location and sizes of the Hierarchy control.
        /// </summary>
        /// <returns>Size of the Hierarchy control.</returns>
        public Rectangle GetChartSize()
        {
            // Origin is always 0,0; only the engine's chart width and height vary.
            return new Rectangle(0, 0, this.engine.ChartWidth, this.engine.ChartHeight);
        }

        /// <summary>
        /// Exports the chart to a new image.
        /// </summary>
        /// <param name="BitmapImage">Destination image.</param>
        /// <param name="Width">Destination image width.</param>
        /// <param name="Height">Destination image height.</param>
        public string GetChartImage(int Width, int Height, out System.Drawing.Bitmap BitmapImage)
        {
            // IsExporting is set only for the duration of the export; if ExportImage throws, the
            // flag stays true because there is no finally block.
            engine.Options.IsExporting = true;
            string error = engine.ExportImage(Width, Height, out BitmapImage);
            engine.Options.IsExporting = false;
            return error;
        }

        /// <summary>
        /// Exports the chart to an image file.
        /// </summary>
        /// <param name="FilePath">Destination file path.</param>
        /// <param name="ExportFormat">Destination file format.</param>
        /// <param name="Width">Destination file width.</param>
        /// <param name="Height">Destination file height.</param>
        public string ExportChartToImageFile(string FilePath, System.Drawing.Imaging.ImageFormat ExportFormat, int Width, int Height)
        {
            // Same flag bracketing as GetChartImage, with the same behaviour on an exception.
            engine.Options.IsExporting = true;
            string error = engine.ExportImage(FilePath, ExportFormat, Width, Height);
            engine.Options.IsExporting = false;
            return error;
        }

        /// <summary>
        /// Finds the HierarchyNodes that contain the specified text in Title
        /// or/and Text properties.
        /// </summary>
        public System.Collections.Generic.List<TreeNode> SearchNode(string Text)
        {
            // Defaults to a case-insensitive search over both title and text.
            return SearchNode(Text,false,SearchType.TitleAndText);
        }

        /// <summary>
        /// Finds the HierarchyNodes that contain the specified text in Title
        /// or/and Text properties.
        /// </summary>
        public System.Collections.Generic.List<TreeNode> SearchNode(string Text,bool CaseSensitive, SearchType Search)
        {
            return engine.SearchNodes(Text,CaseSensitive,Search);
        }

        /// <summary>
        /// Finds the HierarchyNodes that contain the specified text in Title
        /// or/and Text properties.
        /// </summary>
        public System.Collections.Generic.List<TreeNode> SearchLocate(string Text)
        {
            return SearchLocate(Text,false,SearchType.TitleAndText);
        }

        /// <summary>
        /// Finds the HierarchyNodes that contain the specified text in Title
        /// or/and Text properties.
        /// </summary>
        public System.Collections.Generic.List<TreeNode> SearchLocate(string Text, bool CaseSensitive,SearchType Search)
        {
            // Uses the first host window only; with no hosts this indexing throws. Results are
            // stored by the engine for the Next, Previous and All calls.
            return engine.HostedCharts[0].HostWindow.Search(Text, CaseSensitive,Search);
        }       

        /// <summary>
        /// Searches next HierarchyNode element. 
        /// If there is no next HierarchyNode present, this method returns null. 
        /// SearchLocate() method must be called in advance.
        /// </summary>
        public TreeNode SearchLocateNext()
        {
            // Stops at the last result: with 3 results and SearchIndex 2, 2 >= 3-1 so null is
            // returned. With no results Count-1 is -1, so any index returns null.
            if (engine.SearchIndex >= engine.SearchResults.Count-1) return null;
            // The click handler moves SearchIndex; the result is read afterwards so it reflects
            // the new position.
            engine.HostedCharts[0].HostWindow.OnNextClick(null, null);
            return engine.SearchResults[engine.SearchIndex];
        }

        /// <summary>
        /// Searches previous HierarchyNode element. 
        /// If there is no previous HierarchyNode present, this method returns null. 
        /// SearchLocate() method must be called in advance.
        /// </summary>
        public TreeNode SearchLocatePrevious()
        {
            // At the first result, or below it, there is nothing earlier to step back to.
            if (engine.SearchIndex <= 0) return null;
            engine.HostedCharts[0].HostWindow.OnPreviousClick(null, null);
            return engine.SearchResults[engine.SearchIndex];
        }

        /// <summary>
        /// Highlights all HierarchyNode elements found. 
        /// If there is no HierarchyNode found, this method returns null. 
        /// SearchLocate() method must be called in advance.
        /// </summary>
        public System.Collections.Generic.List<TreeNode> SearchLocateAll()
        {
            // Returns null rather than an empty list when nothing was found.
            if (engine.SearchResults.Count == 0) return null;
            engine.HostedCharts[0].HostWindow.OnHighlightAllClick(null, null); 
            return engine.SearchResults;
        }

        /// <summary>
        /// Clears all search results.
        /// </summary>
        public void SearchReset()
        {
            // Resets through the first host window, as the locate calls do.
            engine.HostedCharts[0].HostWindow.ClearSearch();
        }
        #endregion
    }
}
