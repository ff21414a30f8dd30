namespace ZenviZo.Hierarchy {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///  Holds a drawn rectangle, its tree node and its position text.
    /// </summary>
    [Serializable]
    internal sealed class HData {
        public Rectangle Rect;
        public TreeNode Node;
        public String Positions;

        /// <summary>
        /// The node is only read; later changes to the caller's variable do not reach Node.
        /// </summary>
        public HData(Rectangle r, ref TreeNode n, String p) {
            this.Rect = r;
            this.Node = n;
            this.Positions = p;
        }
    }
}
