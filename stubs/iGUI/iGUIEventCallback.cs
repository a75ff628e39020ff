// Stand-in for the iGUI GUI asset (namespace iGUI): the event callback delegate of its elements.
namespace iGUI
{
	public delegate void iGUIEventCallback(iGUIElement caller);
}
