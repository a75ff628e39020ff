using System.Linq;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// A lake of the site, bought or not. A click opens the lake window: to buy or manage the lake on
/// the player's own site, to look at it on a friend's (only a lake the friend owns).
/// </summary>
public class MOLake : MonoBehaviour
{
    private MOSite m_site;

    public Lake LakeInfo { get; private set; }

    /// <summary>
    /// The lake in the shown profile; null while it is not bought.
    /// </summary>
    public UPLake LakeState
    {
        get { return m_site.Profile.Lakes.Objects.FirstOrDefault(x => x.LakeDescription == LakeInfo); }
    }

    public static MOLake Create(MOSite site, Lake lake)
    {
        MOLake lakeObject = site.AddObject<MOLake>("lake_" + lake.XmlModel.id);
        lakeObject.m_site = site;
        lakeObject.LakeInfo = lake;
        iGUIButton button = lakeObject.GetComponent<iGUIButton>();
        button.label.text = lake.XmlModel.Name;
        button.clickCallback = lakeObject.OnClick;
        return lakeObject;
    }

    private void OnClick(iGUIElement caller)
    {
        if (!m_site.TakesClick())
        {
            return;
        }
        if (!m_site.VisitorMode)
        {
            m_site.GUIDirector.ShowLakeManagementScreen(this);
        }
        else if (LakeState != null)
        {
            m_site.GUIDirector.ShowLakeVisitorScreen(this);
        }
    }
}
