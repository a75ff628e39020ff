// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIKnob, a turnable element.
namespace iGUI
{
	public class iGUIKnob : iGUIElement
	{
		/// <summary>In degrees.</summary>
		public float rotation;

		public void setRotation(float degrees)
		{
			rotation = degrees;
		}
	}
}
