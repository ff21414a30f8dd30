/*
 * Keeps one tree node's name, text, tooltip, tag, image index, state image key and expanded flag
 * as public fields. They are filled one by one after the empty constructor or all at once through
 * the second one. [Serializable] lets the whole object be serialized.
 */
namespace ZenviZo.Hierarchy {
    using System;

    /// <summary>
    /// The data of one tree node kept in the session tree.
    /// </summary>
    [Serializable]
    internal sealed class NodeInfo {
        public string Name;
        public string Text;
        public string ToolTip;
        public string Tag;
        public int ImageIndex;
        public string StateImageKey;
        public bool Expanded;

        /// <summary>
        /// Leaves every field at its default: null strings, image index 0 and not expanded.
        /// </summary>
        public NodeInfo() {
        }

        public NodeInfo(string name, string text, string toolTip, string tag, int imageIndex, string stateImageKey, bool expanded) {
            this.Name = name;
            this.Text = text;
            this.ToolTip = toolTip;
            this.Tag = tag;
            this.ImageIndex = imageIndex;
            this.StateImageKey = stateImageKey;
            this.Expanded = expanded;
        }
    }
}
