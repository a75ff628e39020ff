namespace iGUI
{
	/// <summary>
	/// Size of a currency icon.
	/// </summary>
	public enum CurrencyResourceSize
	{
		Small,
		Medium,
		Big
	}
}
