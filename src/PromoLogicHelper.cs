/*
 * Links the promo manager to a promo GUI director. It asks the manager whether a promo is waiting,
 * fetches it, and has the director show it with a click handler that opens the promo's URL.
 * SetGUIDirector must be called before ShowPromoScreen.
 */
using SocialFishing;
using SocialFishing.UserProfile;
using IxleNor;
using SocialFishing.Quests;

public class PromoLogicHelper
{
    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(PromoLogicHelper));

	private PromoGUIDirector m_guiDirector;
	private string m_id;

	public PromoLogicHelper (string id)
	{
		m_id = id;	
		LOG.Debug("PromoLogicHelper started: " + m_id);
	}

	public void SetGUIDirector (PromoGUIDirector guiDirector)
	{
		Debug.Assert (guiDirector != null);
		m_guiDirector = guiDirector;
	}
	
	public bool ShouldShowPromo()
	{
		return GameObjectGameSingleton<PromoManager>.GetInstance().ShouldShowPromo();	
	}
	
	public void ShowPromoScreen() 
	{
		Debug.Assert (m_guiDirector != null);
        Debug.Assert(GameObjectGameSingleton<PromoManager>.GetInstance().ShouldShowPromo(), "ShowPromoScreen is called when there is no promo to show");
		LOG.InfoFormat("PromoLogicHelper({0}):ShowPromoScreen", m_id);

		var promo = GameObjectGameSingleton<PromoManager>.GetInstance().FetchPromoToShown();

		// On a click, the callback reports the promo title as clicked and then opens its URL
		// outside the game.
		m_guiDirector.ShowPromo (promo, () => {

			LOG.Info ("Promo url will be shown: " + promo.Url);
			GameEventsManager.SharedInstance.OnPromoDetailsWasClicked(promo.Title);
			UnityEngine.Application.OpenURL (promo.Url);
		});
	}
}
