using System;

namespace iGUI
{
	/// <summary>
	/// A dialog the user closes himself (a cross or a close button); Dismissed tells its owner.
	/// </summary>
	public interface IDismissableDialog : IDialog
	{
		event Action<IDismissableDialog> Dismissed;
	}
}
