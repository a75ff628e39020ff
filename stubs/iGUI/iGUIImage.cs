// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIImage, an element showing a texture.
using UnityEngine;

namespace iGUI
{
	public class iGUIImage : iGUIElement
	{
		public Texture image;
		public ScaleMode scaleMode = ScaleMode.StretchToFill;
	}
}
