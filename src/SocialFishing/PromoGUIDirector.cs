/*
 * Shows a promo popup through a window controller on the given dialog display and fills it with
 * the promo's content. A click on its details calls the supplied action.
 */
using System;
using UnityEngine;
using SocialFishing.Catalog;
using System.Diagnostics;

using iGUI;

using SocialFishing.UserProfile.JSONModel;
using IxleNor;
using SocialFishing.Common;
using SocialFishing.Quests;
using SocialFishing.UserProfile;
using Debug = IxleNor.Debug;

namespace SocialFishing
{
	public class PromoGUIDirector
	{
		private IDialogDisplay m_dialogDisplay;
		public MessagesGUIContainer m_messagesGUI;
		
		public PromoGUIDirector (IDialogDisplay dialogDisplay, MessagesGUIContainer messagesGUI)
		{
			Debug.Assert (dialogDisplay != null);
			m_dialogDisplay = dialogDisplay;
			m_messagesGUI = messagesGUI;
		}

		public void ShowPromo (UPPromoEvent promo, Action showDetailsClicked)
		{
			var ctrl = new WindowController<iGUISmartPrefab_PromoPopup> (m_dialogDisplay);
				ctrl.Show ();

			ctrl.Dialog.SetContent (promo);	
			// Each ShowPromo call makes a new controller, so the handler is attached once per
			// popup.
			ctrl.Dialog.DetailsClicked += (scr) => {
				showDetailsClicked ();
			};
		}
	}
}
