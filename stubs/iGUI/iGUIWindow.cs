// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIWindow, a (modal) container with padding.
using UnityEngine;

namespace iGUI
{
	public class iGUIWindow : iGUIContainer
	{
		public bool isModal;
		public bool autoPadding = true;
		public RectOffset padding = new RectOffset();

		protected override RectOffset framePadding
		{
			get { return padding; }
		}
	}
}
