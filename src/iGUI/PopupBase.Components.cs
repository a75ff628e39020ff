/*
 * Gives PopupBase the popup's container, arrows, panel and arrow geometry through out parameters.
 * The default reads each one with BindComponent by the field's name, and a subclass can override
 * the method to supply its own parts or sizes.
 */
using UnityEngine;

namespace iGUI
{
	public partial class PopupBase
	{
		/// <summary>
		/// The popup container, its four arrows, its panel, and the arrow sizes and offsets in
		/// unscaled units; by default the script's fields of these names.
		/// </summary>
		protected virtual void BindComponents(out iGUIContainer popup,
		                                      out iGUIImage pointerLeft,
		                                      out iGUIImage pointerRight,
		                                      out iGUIImage pointerUp,
		                                      out iGUIImage pointerDown,
		                                      out iGUIPanel panel,
		                                      out Vector2 topBottomArrowSize,
		                                      out float topBottomArrowXOffset,
		                                      out Vector2 leftRightArrowSize,
		                                      out float leftRightArrowYOffset)
		{
			popup = BindComponent<iGUIContainer>("popup");
			pointerLeft = BindComponent<iGUIImage>("pointerLeft");
			pointerRight = BindComponent<iGUIImage>("pointerRight");
			pointerUp = BindComponent<iGUIImage>("pointerUp");
			pointerDown = BindComponent<iGUIImage>("pointerDown");
			panel = BindComponent<iGUIPanel>("panel");
			// Sizes and offsets are fetched through the same generic BindComponent as the
			// elements, keyed by name.
			topBottomArrowSize = BindComponent<Vector2>("topBottomArrowSize");
			topBottomArrowXOffset = BindComponent<float>("topBottomArrowXOffset");
			leftRightArrowSize = BindComponent<Vector2>("leftRightArrowSize");
			leftRightArrowYOffset = BindComponent<float>("leftRightArrowYOffset");
		}
	}
}
