using SocialFishing.Catalog;
using UnityEngine;
using iGUI;

namespace SocialFishing.ShopAndInventory
{
    /// <summary>
    /// What a shop or inventory cell shows of an item.
    /// </summary>
    public interface IItemCellDataProvider
    {
        string GetName();

        ItemParameterGUI[] GetParams();

        ItemParameterGUI[] GetDetails();

        void GetCost(out int amount, out Currency currency);

        /// <summary>
        /// Null when the item has no unlock conditions.
        /// </summary>
        UnlockConditionVariants GetUnlockConditions();

        /// <summary>
        /// The image asset, or null when the image is a texture (GetImageTexture).
        /// </summary>
        Catalog.XMLModel.Asset GetImageAsset();

        Texture2D GetImageTexture();

        bool DisplayCaviar();

        bool DisplayBroken();
    }
}
