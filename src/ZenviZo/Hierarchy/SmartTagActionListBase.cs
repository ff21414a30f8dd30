using System.ComponentModel;
using System.ComponentModel.Design;

namespace ZenviZo.Hierarchy
{
/// <summary>
/// Base of the smart tag lists. A subclass names its items in AddActionItems with the AddAction
/// helpers; the list is built again each time the designer asks for it.
/// </summary>
internal abstract class SmartTagActionListBase : DesignerActionList
{
	private DesignerActionItemCollection m_Items;

	protected SmartTagActionListBase(IComponent component)
		: base(component)
	{
	}

	/// <summary>
	/// Adds the items of the list through the AddAction helpers.
	/// </summary>
	public abstract void AddActionItems();

	public override DesignerActionItemCollection GetSortedActionItems()
	{
		m_Items = new DesignerActionItemCollection();
		AddActionItems();
		return m_Items;
	}

	/// <summary>
	/// The header heads the items of its own category.
	/// </summary>
	protected void AddActionHeader(string category)
	{
		m_Items.Add(new DesignerActionHeaderItem(category, category));
	}

	/// <summary>
	/// The member is the name of a property of this list.
	/// </summary>
	protected void AddActionProperty(string member, string displayName, string category, string description)
	{
		m_Items.Add(new DesignerActionPropertyItem(member, displayName, category, description));
	}

	protected void AddActionText(string text, string category)
	{
		m_Items.Add(new DesignerActionTextItem(text, category));
	}

	/// <summary>
	/// The member is the name of a method of this list.
	/// </summary>
	protected void AddActionMethod(string member, string displayName, string category, string description, bool includeAsDesignerVerb)
	{
		m_Items.Add(new DesignerActionMethodItem(this, member, displayName, category, description, includeAsDesignerVerb));
	}

	/// <summary>
	/// Sets the property through its descriptor, so the designer records the change and can undo
	/// it. When the component has no such property nothing happens.
	/// </summary>
	protected void SetPropertyByName(object component, string propertyName, object value)
	{
		PropertyDescriptor property = TypeDescriptor.GetProperties(component)[propertyName];
		if (property != null)
		{
			property.SetValue(component, value);
		}
	}
}
}
