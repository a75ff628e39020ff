namespace iGUI
{
	/// <summary>
	/// Shows dialogs over a screen: windows, popups over windows and alerts over everything. A
	/// dialog's element is made in GetContainerToDisplay; HideDialog forgets the dialog but leaves
	/// its element to its owner.
	/// </summary>
	public interface IDialogDisplay
	{
		void ShowWindow(IDialog windowToShow);

		void ShowPopup(IDialog dialogToShow);

		void ShowAlert(IDialog dialogToShow);

		void HideDialog(IDialog dialogToHide);

		iGUIContainer GetContainerToDisplay();

		IDialog GetActiveDialog();
	}
}
