using System.Windows.Forms;
using System.ComponentModel;
namespace ZenviZo.Hierarchy
{            
    /// <summary>
    /// Hierarchy free implementation of tags.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class HierarchyTags
    {
        #region Properties
        ChartEngine engine;
        #endregion
        #region Public Interface
        /// <summary>
        /// Holds the engine shared with the control; tags are stored in engine.NodeTags, not in
        /// this object.
        /// </summary>
        internal HierarchyTags(ref ChartEngine engine){this.engine = engine;}

        [Category("Hierarchy_Node")]
        [DefaultValue(null)]
        [Description("Gets the HierarchyNode with the specified node tag.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HierarchyNode this[string tag]
        {
            get
            {
                // Reading an unknown tag creates and stores a new HierarchyNode, so a plain lookup
                // also registers the tag and never returns null for a new key.
                if (!engine.NodeTags.ContainsKey(tag)) engine.NodeTags.Add(tag,new HierarchyNode(ref engine));
                return engine.NodeTags[tag];
            }
        }

        /// <summary>
        /// Remove all custom properties of nodes.
        /// </summary>
        public void ClearTags()
        {            
            engine.NodeTags.Clear(); 
        }

        /// <summary>
        /// Remove custom properties of nodes by the specified tag.
        /// </summary>
        /// <param name="Tag">Unique identifier of HierarchyNode.</param>
        public void RemoveTag(string Tag)
        {
            // Remove returns false for an unknown tag; the result is not used, so missing tags are
            // ignored.
            engine.NodeTags.Remove(Tag); 
        }
        #endregion
    }
}
