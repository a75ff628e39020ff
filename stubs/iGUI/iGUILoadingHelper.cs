// Stand-in for the iGUI GUI asset (namespace iGUI): iGUILoadingHelper, the loading indicator over the screen.
using UnityEngine;

namespace iGUI
{
	public static class iGUILoadingHelper
	{
		private static iGUILabel s_indicator;

		/// <summary>The indicator, made on first use on top of iGUIRoot.instance (or on its own without a root).</summary>
		public static iGUILabel indicator
		{
			get
			{
				if (!s_indicator)
				{
					if (iGUIRoot.instance)
						s_indicator = iGUIRoot.instance.addElement<iGUILabel>("loadingIndicator");
					else
						s_indicator = new GameObject("loadingIndicator").AddComponent<iGUILabel>();
					s_indicator.setEnabled(false);
				}
				return s_indicator;
			}
		}

		/// <summary>Shows the indicator in front; the fade time is not waited for.</summary>
		public static void showLoading(iGUILoading type, float fadeTime)
		{
			iGUILabel shown = indicator;
			shown.bringToFrontLate();
			shown.setEnabled(true);
		}

		public static void hideLoading()
		{
			if (s_indicator)
				s_indicator.setEnabled(false);
		}
	}
}
