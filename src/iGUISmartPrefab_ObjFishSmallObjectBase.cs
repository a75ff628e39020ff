/*
 * Shows one fish species as a name label plus three copies of one image. Which copies are visible,
 * the container's opacity and the label shadow's alpha all reflect how plentiful the species is.
 * The last image and amount applied are cached, so repeated calls with the same values skip
 * reloading images and re-applying the amount styling.
 */
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjFishSmallObjectBase : SmartObjectBase {

	[HideInInspector]
	public iGUIContainer objFishSmallObjectContainer;
	
	[HideInInspector]
	public iGUIImageProxy imageFish1;

	[HideInInspector]
	public iGUIImageProxy imageFish2;

	[HideInInspector]
	public iGUIImageProxy imageFish3;

	[HideInInspector]
	public iGUILabel labelFishName;

    private SocialFishing.Catalog.XMLModel.Asset m_currentImage = null;
    /// <summary>
    /// Nullable so that "no amount applied yet" differs from every real amount; it is cleared
    /// whenever the image changes.
    /// </summary>
    private SocialFishing.Catalog.XMLModel.FishSpeciesAmount? m_currentAmount = null;

    public void SetFishFromAsset(string name, SocialFishing.Catalog.XMLModel.Asset image, SocialFishing.Catalog.XMLModel.FishSpeciesAmount amount)
    {
        labelFishName.label.text =  name;
        // Images compare by reference here. A new image resets the cached amount, which forces the
        // amount styling below to be reapplied.
        if (m_currentImage != image)
        {
            imageFish1.LoadImageFromAsset(image, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
            imageFish2.LoadImageFromAsset(image, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
            imageFish3.LoadImageFromAsset(image, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
            m_currentImage = image;
            m_currentAmount = null;
        }
        if (!m_currentAmount.HasValue || m_currentAmount.Value != amount)
        {
            var labelColor = labelFishName.shadowColor;
            // Example: small dims the container to 0.4 and the shadow alpha to 0.33, with only the
            // middle image visible; abundant shows all three images at full opacity. An amount not
            // listed leaves images and opacity unchanged.
            switch (amount)
            {
                case FishSpeciesAmount.none:
                case FishSpeciesAmount.small:
                    imageFish1.enabled = false;
                    imageFish2.enabled = true;
                    imageFish3.enabled = false;
                    objFishSmallObjectContainer.setOpacity(0.4f);
                    labelColor.a = 0.33f;
                    break;
                case FishSpeciesAmount.normal:
                    imageFish1.enabled = false;
                    imageFish2.enabled = true;
                    imageFish3.enabled = false;
                    objFishSmallObjectContainer.setOpacity(1.0f);
                    labelColor.a = 1f;
                    break;
                case FishSpeciesAmount.abundant:
                    imageFish1.enabled = true;
                    imageFish2.enabled = true;
                    imageFish3.enabled = true;
                    objFishSmallObjectContainer.setOpacity(1.0f);
                    labelColor.a = 1f;
                    break;
            }
            labelFishName.shadowColor = labelColor;
        }
    }
}
