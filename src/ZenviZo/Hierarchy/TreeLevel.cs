namespace ZenviZo.Hierarchy {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One level of a light tree: a value, its parent and its children.
    /// It is kept in the ASP.NET session between postbacks.
    /// </summary>
    [Serializable]
    internal sealed class TreeLevel<T> {
        private readonly T value;
        private readonly TreeLevel<T> parent;
        private readonly List<TreeLevel<T>> children = new List<TreeLevel<T>>();

        /// <summary>
        /// The parent is null for the root.
        /// </summary>
        public TreeLevel(T value, TreeLevel<T> parent) {
            this.value = value;
            this.parent = parent;
        }

        /// <summary>
        /// Adds a child holding the value and returns its index.
        /// </summary>
        public int Add(T value) {
            this.children.Add(new TreeLevel<T>(value, this));
            return this.children.Count - 1;
        }

        /// <summary>
        /// Returns the child at the index.
        /// </summary>
        public TreeLevel<T> GetChild(int index) {
            return this.children[index];
        }

        public IList<TreeLevel<T>> Children {
            get { return this.children; }
        }

        public T Value {
            get { return this.value; }
        }

        public TreeLevel<T> Parent {
            get { return this.parent; }
        }
    }
}
