using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace ZenviZo.Hierarchy
{
/// <summary>
/// The type argument picks which action list the smart tag shows, so one designer class serves any
/// list type.
/// </summary>
class SmartTagControlDesigner<DesignerActionList_Class> : ControlDesigner
	where DesignerActionList_Class : DesignerActionList
{
	/// <summary>
	/// Each designer instance keeps its own creator.
	/// </summary>
	private ActionListCreator<DesignerActionList_Class> m_ActionListCreator = new ActionListCreator<DesignerActionList_Class>();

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
