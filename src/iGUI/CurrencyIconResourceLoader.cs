using UnityEngine;

namespace iGUI
{
	/// <summary>
	/// Currency icons are resources named "icon_{currency}_{size}", e.g. "icon_coins_small".
	/// </summary>
	public static class CurrencyIconResourceLoader
	{
		public static string GetResourceNameForCurrency(Currency currency, CurrencyResourceSize size)
		{
			return string.Format("icon_{0}_{1}", currency.ToString().ToLowerInvariant(), size.ToString().ToLowerInvariant());
		}

		/// <summary>
		/// The blank placeholder (Art/blank) while the icon's art is missing.
		/// </summary>
		public static Texture2D GetTextureForCurrency(Currency currency, CurrencyResourceSize size)
		{
			return (Resources.Load(GetResourceNameForCurrency(currency, size), typeof(Texture2D)) ?? Resources.Load("Art/blank", typeof(Texture2D))) as Texture2D;
		}
	}
}
