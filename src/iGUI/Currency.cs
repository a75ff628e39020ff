namespace iGUI
{
	/// <summary>
	/// What an amount on the screen counts; each has its icon (CurrencyIconResourceLoader).
	/// </summary>
	public enum Currency
	{
		Coins,
		Money,
		Experience,
		Reputation,
		Energy,
		Stamina,
		Invitation,
		Prime,
		Attraction
	}
}
