using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ZenviZo.Hierarchy
{
    /// <summary>
    /// Edits an int in the property grid with a drop-down up-down box bounded by the property's IntRange.
    /// </summary>
    internal sealed class IntegerEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The box cannot go past the range, so an out of range value never comes back. When the
        /// box is left as it opened, the old value is returned unchanged. A float (PenWidth) is
        /// edited as a whole number and given back as a float.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null
                : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || !(value is int || value is float))
            {
                return value;
            }
            IntRangeAttribute range = context == null || context.PropertyDescriptor == null ? null
                : (IntRangeAttribute)context.PropertyDescriptor.Attributes[typeof(IntRangeAttribute)];
            int min = range == null ? int.MinValue : range.Min;
            int max = range == null ? int.MaxValue : range.Max;
            decimal shown = Math.Min(Math.Max(Convert.ToDecimal(value), min), max);

            using (NumericUpDown upDown = new NumericUpDown())
            {
                upDown.Minimum = min;
                upDown.Maximum = max;
                upDown.Value = shown;
                upDown.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        service.CloseDropDown();
                    }
                };
                service.DropDownControl(upDown);
                // Reading Value takes in any typed text, limited to the range.
                decimal result = upDown.Value;
                return result == shown ? value : Convert.ChangeType(result, value.GetType());
            }
        }
    }
}
