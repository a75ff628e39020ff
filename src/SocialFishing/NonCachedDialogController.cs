using iGUI;
using log4net;

namespace SocialFishing
{
	/// <summary>
	/// Makes a new dialog on every Show, in the display's dialog container, and removes it on Hide;
	/// the dialog hides itself when dismissed. Subclasses decide how the display shows it.
	/// </summary>
	public abstract class NonCachedDialogController<T> : IDialogController<T> where T : SmartObjectBase, IDismissableDialog
	{
		private static ILog LOG = LogManager.GetLogger(typeof(NonCachedDialogController<T>));

		protected IDialogDisplay m_dialogDisplay;
		protected T m_dialog;

		private readonly string m_prefabName;
		private SmartPrefab<T> m_prefab;

		protected NonCachedDialogController(IDialogDisplay dialogDisplay) : this(dialogDisplay, typeof(T).Name)
		{
		}

		protected NonCachedDialogController(IDialogDisplay dialogDisplay, string prefabName)
		{
			m_dialogDisplay = dialogDisplay;
			m_prefabName = prefabName;
		}

		/// <summary>
		/// The dialog of the last Show; it stays readable after Hide.
		/// </summary>
		public T Dialog
		{
			get { return m_dialog; }
		}

		IDismissableDialog IDialogController.Dialog
		{
			get { return m_dialog; }
		}

		/// <summary>
		/// A dialog still shown from an earlier Show is hidden first. Without a display the
		/// dialog is made on the root and not shown.
		/// </summary>
		public void Show()
		{
			Hide();

			iGUIContainer container = m_dialogDisplay != null ? m_dialogDisplay.GetContainerToDisplay() : iGUIRoot.instance;
			m_prefab = SmartPrefab<T>.Create(container, m_prefabName);
			m_dialog = m_prefab.Script;
			m_dialog.Dismissed += HandleDialogDismissed;

			ShowDialogInDialogDisplay();
		}

		public void Hide()
		{
			if (m_prefab == null)
				return;

			LOG.Debug("Hide " + m_prefabName);
			m_dialog.Dismissed -= HandleDialogDismissed;
			if (m_dialogDisplay != null)
				m_dialogDisplay.HideDialog(m_dialog);
			m_prefab.GuiElement.RemoveFromParent();
			m_prefab = null;
		}

		protected abstract void ShowDialogInDialogDisplay();

		private void HandleDialogDismissed(IDismissableDialog dialog)
		{
			Hide();
		}
	}
}
