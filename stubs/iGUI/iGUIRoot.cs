// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIRoot, the top container of a screen.
using UnityEngine;

namespace iGUI
{
	public class iGUIRoot : iGUIContainer
	{
		public static iGUIRoot instance;

		/// <summary>The element under the mouse; the player's stand-in mouse sets it, nothing else does.</summary>
		public static iGUIElement mouseOverElement;

		/// <summary>Factor from unscaled pixel values of positionAndSize to screen pixels.</summary>
		public float dpiScale = 1f;

		private void Awake()
		{
			instance = this;
		}

		public static void setAllRootDpiScale(float scale)
		{
			foreach (iGUIRoot root in Object.FindObjectsOfType(typeof(iGUIRoot)))
				root.dpiScale = scale;
		}
	}
}
