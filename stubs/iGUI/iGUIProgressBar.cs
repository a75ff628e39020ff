// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIProgressBar, a bar showing value between min and max.
namespace iGUI
{
	public class iGUIProgressBar : iGUIElement
	{
		public float value;
		public float min;
		public float max = 1f;
	}
}
