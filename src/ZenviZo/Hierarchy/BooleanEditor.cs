using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// Edits a bool in the property grid with a drop-down list of True and False.
    /// </summary>
    internal sealed class BooleanEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// A click on an entry closes the list. With nothing picked the old value stays.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null
                : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
            {
                return value;
            }
            using (ListBox list = new ListBox())
            {
                list.BorderStyle = BorderStyle.None;
                list.Items.Add(true);
                list.Items.Add(false);
                list.SelectedItem = value as bool?;
                list.IntegralHeight = false;
                list.Height = list.ItemHeight * list.Items.Count;
                list.Click += delegate { service.CloseDropDown(); };
                service.DropDownControl(list);
                return list.SelectedItem ?? value;
            }
        }
    }
}
