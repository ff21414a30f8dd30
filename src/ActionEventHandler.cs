/// <summary>
/// Declared outside any namespace and internal, so only this assembly can reference it.
/// </summary>
internal delegate void ActionEventHandler(object sender, ItemArgs e);
