/*
 * Narrows IDialogController so that Dialog comes back typed as T.
 */
using iGUI;

namespace SocialFishing
{
	public interface IDialogController<T> : IDialogController where T : IDismissableDialog
	{
		new T Dialog { get; }
	}
}
