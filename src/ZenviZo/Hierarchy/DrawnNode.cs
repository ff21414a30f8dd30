namespace ZenviZo.Hierarchy {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    ///  Holds a drawn rectangle, its tree node and its position text.
    /// </summary>
    [Serializable]
    internal sealed class DrawnNode {
        public Rectangle Rect;
        public TreeNode Node;
        public String Positions;

        /// <summary>
        /// The node is only read; later changes to the caller's variable do not reach Node.
        /// </summary>
        public DrawnNode(Rectangle rect, ref TreeNode node, String positions) {
            this.Rect = rect;
            this.Node = node;
            this.Positions = positions;
        }
    }
}
