namespace iGUI
{
	/// <summary>
	/// Event of a smart object (a click, a dismiss, a selection change); sender is the object
	/// raising it.
	/// </summary>
	public delegate void SmartObjectEventHandler(SmartObjectBase sender);
}
