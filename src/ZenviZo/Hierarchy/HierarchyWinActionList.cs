/*
 * A smart-tag action list for a HierarchyWin control. Its getters read directly from the control,
 * and its setters go through SetPropertyByName. AddActionItems lays out headers, property entries,
 * a text line and a method entry, each grouped under a header name.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
namespace ZenviZo.Hierarchy
{
class HierarchyWinActionList : SmartTagActionListBase
{
	private HierarchyWin m_Control;

	public HierarchyWinActionList(IComponent component) : base(component)
	{
		AutoShow = true;
		// The cast throws InvalidCastException if the component is not a HierarchyWin.
		m_Control = (HierarchyWin)component;
	}

	public Color BackColor
	{
		get
		{
			return m_Control.BackColor;
		}
		set
		{
			SetPropertyByName(m_Control, "BackColor", value);
		}
	}

	public Color ForeColor
	{
		get
		{
			return m_Control.ForeColor;
		}
		set
		{
			SetPropertyByName(m_Control, "ForeColor", value);
		}
	}
	public TreeNodeCollection hpDataNodeCollection
	{
		get
		{
			// Reads the control's nodes through GetTreeNodes instead of through a property.
			return m_Control.GetTreeNodes();
		}
		set
		{
			SetPropertyByName(m_Control, "hpDataNodeCollection", value);
		}
	}

	public void RefreshTheControl()
	{
		m_Control.Refresh();
	}

	public override void AddActionItems()
	{
		AddActionHeader("General");
		AddActionProperty("AAA", "BBB", "General", string.Empty);
		AddActionHeader("Dropline Collection");
		// The first argument names the hpDataNodeCollection property declared above, and the third
		// places the entry under the "Dropline Collection" header.
		AddActionProperty("hpDataNodeCollection", "Propose DropLine Settings", "Dropline Collection",string.Empty);
		AddActionHeader("Launch Editor");
		AddActionText("CCC", "Launch Editor");
		AddActionMethod("DDD", "EEE", "Launch Editor", "FFF", true);
	}
}
}
