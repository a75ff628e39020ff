/*
 * Shows its dialog as a popup through the dialog display it was given. If there is no display,
 * nothing is shown. Loading and dismissal come from the base dialog controller.
 */
using UnityEngine;
using iGUI;

namespace SocialFishing
{
    public class PopupController<T> : NonCachedDialogController<T> where T: SmartObjectBase, IDismissableDialog
    {
        public PopupController(IDialogDisplay dialogDisplay) : base(dialogDisplay)
        {}

        public PopupController(IDialogDisplay dialogDisplay, string nameOfTypeToLoadPrefab) : base(dialogDisplay, nameOfTypeToLoadPrefab)
        {}

        protected override void ShowDialogInDialogDisplay()
        {
            if (m_dialogDisplay != null)
            {
                m_dialogDisplay.ShowPopup(m_dialog);
            }
        }
    }
}
