/*
 * A control designer whose smart-tag action lists are built by an ActionListCreator for
 * TActionList, asked again for the current Component each time ActionLists is read.
 */
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace ZenviZo.Hierarchy
{
class SmartTagControlDesigner<TActionList> : ControlDesigner
	where TActionList : DesignerActionList
{
	private ActionListCreator<TActionList> m_ActionListCreator = new ActionListCreator<TActionList>();

	public SmartTagControlDesigner()
		: base()
	{
	}

	public override DesignerActionListCollection ActionLists
	{
		get
		{
			return m_ActionListCreator.GetActionLists(Component);
		}
	}
}
}
