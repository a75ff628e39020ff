/*
 * Connects a screen to WhatsNewManager. It asks the manager whether news is pending and, when
 * asked to show it, takes the next event from the manager and passes it to the GUI director.
 * SetGUIDirector must be called before ShowWhatsNewScreen.
 */
using IxleNor;
using SocialFishing;
using SocialFishing.UserProfile;
using log4net;

public class WhatsNewLogicHelper
{
    private static ILog LOG = LogManager.GetLogger(typeof(WhatsNewLogicHelper));
    
    private WhatsNewGUIDirector m_guiDirector;
    /// <summary>
    /// Used only to tag this instance's log lines.
    /// </summary>
    private string m_id;
	
    public WhatsNewLogicHelper(string id)
    {
        m_id = id;
        LOG.Debug("WhatsNewLogicHelper started: " + m_id);	
    }
    
    public void SetGUIDirector(WhatsNewGUIDirector guiDirector)
    {
        Debug.Assert(guiDirector != null);
        m_guiDirector = guiDirector;
    }
    
    public bool ShouldShowWhatsNew()
    {
        return GameObjectGameSingleton<WhatsNewManager>.GetInstance().ShouldShowWhatsNew();
    }
    
	public void ShowWhatsNewScreen()
	{
		Debug.Assert(m_guiDirector != null);
        Debug.Assert(GameObjectGameSingleton<WhatsNewManager>.GetInstance().ShouldShowWhatsNew(),
            "ShowWhatsNewScreen is called when there is no promo to show");
        
        LOG.InfoFormat("WhatsNewLogicHelper({0}):ShowWhatsNewScreen", m_id);
        // Each call takes one queued event out of the manager, so repeated calls show successive
        // events.
        m_guiDirector.ShowWhatsNew(GameObjectGameSingleton<WhatsNewManager>.GetInstance().FetchWhatsNewToShown());
	}
    
}
