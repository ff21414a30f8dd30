/*
 * An abstract Form base for tooltip windows; it adds no members of its own.
 */
using System.Windows.Forms;

namespace ZenviZo.Hierarchy
{
public abstract class ToolTipForm : Form
{
	protected ToolTipForm()
		: base()
	{
	}
}
}
