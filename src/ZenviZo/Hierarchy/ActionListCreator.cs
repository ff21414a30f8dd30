using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ZenviZo.Hierarchy
{
/// <summary>
/// Makes the smart tag action lists of a designer: one new T for the component on each call.
/// </summary>
internal class ActionListCreator<T> where T : DesignerActionList
{
	/// <summary>
	/// T needs a constructor taking the IComponent.
	/// </summary>
	public DesignerActionListCollection GetActionLists(IComponent component)
	{
		DesignerActionListCollection lists = new DesignerActionListCollection();
		lists.Add((T)Activator.CreateInstance(typeof(T), component));
		return lists;
	}
}
}
