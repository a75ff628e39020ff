namespace iGUI
{
	/// <summary>
	/// One parameter line of an item card: its text and, for an amount, the currency whose icon
	/// goes with it.
	/// </summary>
	public class ItemParameterGUI
	{
		public ItemParameterGUI(string text)
		{
			Text = text;
		}

		public ItemParameterGUI(string text, Currency icon)
		{
			Text = text;
			Icon = icon;
		}

		public string Text { get; private set; }

		public Currency? Icon { get; private set; }
	}
}
