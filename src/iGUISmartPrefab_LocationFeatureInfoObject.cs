/*
 * Fills one fishing location feature's title, description and icon from its catalog model in a
 * single SetLocationFeature call.
 */
using SocialFishing.Catalog;
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_LocationFeatureInfoObject : SmartObjectBase
{
	#region Editable properties
	[HideInInspector] public iGUIContainer locationFeatureInfo;
	[HideInInspector] public iGUIContainer featureIconContainer;
	[HideInInspector] public iGUILabel featureNameLabel;
	[HideInInspector] public iGUILabel paramsLabel;
	#endregion

	#region Public methods

	public void SetLocationFeature( FishingLocationFeature feature )
	{
		this.paramsLabel.label.text = feature.XmlModel.Description;
		this.featureNameLabel.label.text = feature.XmlModel.Title;
		// The icon is loaded from resources by its image path, anchored top-left and scaled to fit
		// the icon container.
		iGUIImageProxy.CreateImageProxyFromResources( feature.XmlModel.Image.Path, this.featureIconContainer, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.ScaleToFit );
	}
	#endregion
}
