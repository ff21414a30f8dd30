using System;
using System.Windows.Forms;

/// <summary>
/// Carries the controls collected while one event was relayed, the raising control first.
/// </summary>
internal sealed class ItemArgs : EventArgs
{
	public readonly Control[] Controls;

	public ItemArgs(Control[] controls)
	{
		Controls = controls;
	}
}
