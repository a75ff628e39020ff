/*
 * Describes packs that grant an amount of one in-game currency for a price in another.
 * ResourcePack stores the amount, the granted currency, the price and the price currency, and
 * serves them to the item-cell interface. Each subclass fixes the granted currency in its
 * constructor. Each also supplies a localized title, a medium-size currency icon and a Buy that
 * passes Amount, Price and PriceCurrency to the matching method on the profile's resource object.
 * The base Buy, GetName and GetImageTexture throw NotSupportedException, so a bare ResourcePack
 * cannot be named, drawn or bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;



namespace SocialFishing.ShopAndInventory
{
	public class CoinsPack : ResourcePack {
		public CoinsPack(int amount, int price, iGUI.Currency priceCurrency) : base(amount, iGUI.Currency.Coins, price, priceCurrency) {
		}
		
		public override string GetName ()
		{
			return Localization.Translate("IDS_ITEM_TITLE_COINS_PACK");
		}
		
		public override UnityEngine.Texture2D GetImageTexture ()
		{
			return iGUI.CurrencyIconResourceLoader.GetTextureForCurrency(iGUI.Currency.Coins, iGUI.CurrencyResourceSize.Medium);
		}
		
		public override void Buy ()
		{
			// The profile manager singleton is fetched on each purchase rather than stored in the
			// pack.
			GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.BuyCoins(Amount, Price, PriceCurrency);
		}
	}
	
	public class ExperiencePack : ResourcePack {
		public ExperiencePack(int amount, int price, iGUI.Currency priceCurrency) : base(amount, iGUI.Currency.Experience, price, priceCurrency) {
		}
		
		public override string GetName ()
		{
			return Localization.Translate("IDS_ITEM_TITLE_EXPERIENCE_PACK");
		}
		
		public override UnityEngine.Texture2D GetImageTexture ()
		{
			return iGUI.CurrencyIconResourceLoader.GetTextureForCurrency(iGUI.Currency.Experience, iGUI.CurrencyResourceSize.Medium);
		}
		
		public override void Buy ()
		{
			GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.BuyExperience(Amount, Price, PriceCurrency);
		}
	}
	
	public class MoneyPack : ResourcePack {
		public MoneyPack(int amount, int price, iGUI.Currency priceCurrency) : base(amount, iGUI.Currency.Money, price, priceCurrency) {
		}
		
		public override string GetName ()
		{
			return Localization.Translate("IDS_ITEM_TITLE_MONEY_PACK");
		}
		
		public override UnityEngine.Texture2D GetImageTexture ()
		{
			return iGUI.CurrencyIconResourceLoader.GetTextureForCurrency(iGUI.Currency.Money, iGUI.CurrencyResourceSize.Medium);
		}
		
		public override void Buy ()
		{
			GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.BuyMoney(Amount, Price, PriceCurrency);
		}
	}

	public class ReputationPack : ResourcePack {
		public ReputationPack(int amount, int price, iGUI.Currency priceCurrency) : base(amount, iGUI.Currency.Reputation, price, priceCurrency) {
		}
		
		public override string GetName ()
		{
			return Localization.Translate("IDS_ITEM_TITLE_REPUTATION_PACK");
		}
		
		public override UnityEngine.Texture2D GetImageTexture ()
		{
			return iGUI.CurrencyIconResourceLoader.GetTextureForCurrency(iGUI.Currency.Reputation, iGUI.CurrencyResourceSize.Medium);
		}
		
		public override void Buy ()
		{
			GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.BuyReputation(Amount, Price, PriceCurrency);
		}
	}

	public class ResourcePack : IItemCellDataProvider
	{
		/// <summary>
		/// Amount and the three properties below are set only by the constructor. No range check is
		/// made, so zero or negative values reach GetParams, GetCost and Buy as given.
		/// </summary>
		public int Amount { get; private set; }
		public iGUI.Currency ResourceCurrency { get; private set; }

		public int Price { get; private set; }
		public iGUI.Currency PriceCurrency { get; private set; }

		public ResourcePack(int amount, iGUI.Currency resourceCurrency, int price, iGUI.Currency priceCurrency)
		{
			Amount = amount;
			ResourceCurrency = resourceCurrency;
			Price = price;
			PriceCurrency = priceCurrency;
		}

		public virtual void Buy() {
			throw new NotSupportedException();
		}

		public virtual string GetName(){
			throw new NotSupportedException();
		}

		public iGUI.ItemParameterGUI[] GetParams (){
			List<iGUI.ItemParameterGUI> parts = new List<iGUI.ItemParameterGUI>();
			// For Amount 500 this yields the single parameter line "x 500".
			parts.Add(new iGUI.ItemParameterGUI(string.Format("x {0}", Amount)));
			return parts.ToArray();
		}

		public iGUI.ItemParameterGUI[] GetDetails ()
		{
			return null;
		}

		/// <summary>
		/// Reports the price, not the granted amount: a CoinsPack built with amount 1000, price 5
		/// and currency Money reports cost 5 in Money.
		/// </summary>
		public void GetCost (out int amount, out iGUI.Currency currency)
		{
			amount = Price;
			currency = PriceCurrency;
		}

		public UnlockConditionVariants GetUnlockConditions ()
		{
			return null;
		}

		public Asset GetImageAsset ()
		{
			// Packs have no catalog asset; subclasses draw them from GetImageTexture instead.
			return null;
		}

		public virtual UnityEngine.Texture2D GetImageTexture ()
		{
			throw new NotSupportedException();
		}

		public bool DisplayCaviar ()
		{
			return false;
		}

		public bool DisplayBroken ()
		{
			return false;
		}
		
		public override string ToString ()
		{
			// For that same CoinsPack this gives "[ResourcePack: Resource=1000 Coins, Price=5
			// Money]".
			return string.Format ("[ResourcePack: Resource={0} {1}, Price={2} {3}]", Amount, ResourceCurrency, Price, PriceCurrency);
		}

	}
}
