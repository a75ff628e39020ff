/*
 * Shows one large prize as a number label plus an icon. Each setter writes the label and then
 * loads the matching picture, taken from a named resource for currencies and stats or from a
 * catalog asset for items and fish. SetFishSpecies blanks the label because fish have no count.
 */
using iGUI;
using SocialFishing.Catalog.XMLModel;
using System;
using UnityEngine;

public class iGUISmartPrefab_PrizeBigObject : SmartObjectBase {
	
	[HideInInspector]
	public iGUIContainer prizeBigContainer;
	
	[HideInInspector]
	public iGUILabel labelName;
	
	[HideInInspector]
	public iGUIContainer prizeIconImage;

    public void SetCoins(int coins)
    {
        // Formatting with "{0}" gives the same text as calling ToString on the integer.
        labelName.label.text = String.Format("{0}", coins);
        SetImageFromResource("icon_resource_coin_huge");
    }

    public void SetMoney(int money)
    {
        labelName.label.text = String.Format("{0}", money);
        SetImageFromResource("icon_resource_fish_huge");
    }

    public void SetExpirience(int expirience)
    {
        labelName.label.text = String.Format("{0}", expirience);
        SetImageFromResource("icon_resource_exp_huge");
    }

    public void SetReputation(int reputation)
    {
        labelName.label.text = String.Format("{0}", reputation);
        SetImageFromResource("icon_resource_reputation_big");
    }

    public void SetEnergy(int energy)
    {
        labelName.label.text = String.Format("{0}", energy);
        SetImageFromResource("icon_resource_energy_medium");
    }

    public void SetStamina(int stamina)
    {
        labelName.label.text = String.Format("{0}", stamina);
        SetImageFromResource("icon_resource_stamina_medium");
    }

    public void SetInventory(int count, Asset asset)
    {
        labelName.label.text = String.Format("{0}", count);
        SetImageFromAsset(asset);
    }

    public void SetFishSpecies(Asset asset)
    {
        labelName.label.text = String.Empty;
        SetImageFromAsset(asset);
    }

    /// <summary>
    /// Each call creates a fresh image proxy in prizeIconImage and loads the named resource. The
    /// image is centered and scaled to fit, or kept at its original size.
    /// </summary>
    private void SetImageFromResource(string path)
    {
        iGUIImageProxy image = iGUIImageProxy.CreateImageProxy(prizeIconImage);
        image.LoadImageFromResources(path, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
    }

    /// <summary>
    /// Works like SetImageFromResource, but the image comes from a catalog asset instead of a
    /// resource name.
    /// </summary>
    private void SetImageFromAsset(Asset asset)
    {
        iGUIImageProxy image = iGUIImageProxy.CreateImageProxy(prizeIconImage);
        image.LoadImageFromAsset(asset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
    }

}
