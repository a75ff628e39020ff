using iGUI;

namespace SocialFishing
{
	/// <summary>
	/// Shows and hides one kind of dialog on a dialog display.
	/// </summary>
	public interface IDialogController
	{
		void Show();

		void Hide();

		IDismissableDialog Dialog { get; }
	}
}
