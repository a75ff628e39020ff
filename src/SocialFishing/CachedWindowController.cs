using iGUI;

namespace SocialFishing
{
	/// <summary>
	/// Keeps one dialog for its whole life: made (hidden) when the controller is, shown as a window
	/// by Show and hidden again by Hide or when dismissed.
	/// </summary>
	public class CachedWindowController<T> : IDialogController<T> where T : SmartObjectBase, IDismissableDialog
	{
		private readonly IDialogDisplay m_dialogDisplay;
		private readonly SmartPrefab<T> m_prefab;
		private bool m_shown;

		public CachedWindowController(IDialogDisplay dialogDisplay) : this(dialogDisplay, typeof(T).Name)
		{
		}

		public CachedWindowController(IDialogDisplay dialogDisplay, string prefabName)
		{
			m_dialogDisplay = dialogDisplay;
			m_prefab = SmartPrefab<T>.Create(dialogDisplay.GetContainerToDisplay(), prefabName);
			m_prefab.GuiElement.setEnabled(false);
			// Subscribed first, so the dialog is hidden before other Dismissed handlers run.
			m_prefab.Script.Dismissed += HandleDialogDismissed;
		}

		public T Dialog
		{
			get { return m_prefab.Script; }
		}

		IDismissableDialog IDialogController.Dialog
		{
			get { return m_prefab.Script; }
		}

		/// <summary>
		/// Does nothing while the dialog is shown.
		/// </summary>
		public void Show()
		{
			if (m_shown)
				return;

			m_shown = true;
			m_prefab.GuiElement.setEnabled(true);
			m_dialogDisplay.ShowWindow(Dialog);
		}

		/// <summary>
		/// Does nothing while the dialog is hidden.
		/// </summary>
		public void Hide()
		{
			if (!m_shown)
				return;

			m_shown = false;
			// Disabled before the display hides it: hiding may show the next dialog, and with it
			// this one again (a quest given when the window under it opens).
			m_prefab.GuiElement.setEnabled(false);
			m_dialogDisplay.HideDialog(Dialog);
		}

		private void HandleDialogDismissed(IDismissableDialog dialog)
		{
			Hide();
		}
	}
}
