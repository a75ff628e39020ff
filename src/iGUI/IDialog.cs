namespace iGUI
{
	/// <summary>
	/// A screen shown through an IDialogDisplay: the display enables and disables the root element
	/// and tells the dialog when it becomes the active one or stops being shown.
	/// </summary>
	public interface IDialog
	{
		iGUIElement GetRootElement();

		void OnShow();

		void OnHide();
	}
}
