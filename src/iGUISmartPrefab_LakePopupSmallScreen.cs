/*
 * Specializes the lake popup for small screens by supplying a shorter capacity label format;
 * initialization is inherited unchanged.
 */
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile;
using IxleNor;

public class iGUISmartPrefab_LakePopupSmallScreen : iGUISmartPrefab_LakePopupBase {
    
    #region Construction

	public iGUISmartPrefab_LakePopupSmallScreen() {

	}

	#endregion

    #region Implementation
    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Two placeholders around a slash, so values 3 and 10 render as "Cap: 3/10".
    /// </summary>
    protected override string GetCapacityFormat()
    {
        return "Cap: {0}/{1}";
    }
    #endregion
  }
