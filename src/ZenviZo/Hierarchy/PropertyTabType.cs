using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// The property grid tab of the web control that lists only the properties marked [ChartProperty(true)].
    /// </summary>
    internal sealed class PropertyTabType : PropertyTab
    {
        private Bitmap bitmap;

        public override string TabName
        {
            get { return "Chart Properties"; }
        }

        /// <summary>
        /// A blank placeholder image.
        /// </summary>
        public override Bitmap Bitmap
        {
            get
            {
                if (this.bitmap == null)
                {
                    this.bitmap = new Bitmap(16, 16);
                }
                return this.bitmap;
            }
        }

        /// <summary>
        /// The grid's own filter attributes still apply, along with ChartProperty(true).
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            Attribute[] filter = new Attribute[attributes == null ? 1 : attributes.Length + 1];
            if (attributes != null)
            {
                attributes.CopyTo(filter, 0);
            }
            filter[filter.Length - 1] = new ChartPropertyAttribute(true);
            return TypeDescriptor.GetProperties(component, filter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.bitmap != null)
            {
                this.bitmap.Dispose();
                this.bitmap = null;
            }
            base.Dispose(disposing);
        }
    }
}
