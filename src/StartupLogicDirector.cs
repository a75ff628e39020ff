/*
 * Unity calls Start once; it sets up logging, the catalog and the exception handler, subscribes
 * analytics to game events, and only then loads the login scene.
 */
using SocialFishing;
using SocialFishing.Catalog;
using UnityEngine;
using IxleNor.Statistics.Google;

public class StartupLogicDirector : MonoBehaviour {
	void Start() {
		LogReport.Initialize();
		CatalogManager.Initialize("_Catalog/Catalog");
		ExceptionsHandlerInitializer.InitializeAssertsAndExceptionsHandler();

		GoogleAnaliticsManager.GetInstance().SubscribeForGameEvents();
		
		SceneLoader.LoadLoginLevel(new SceneLoader.LoginSceneParams());
	}
}
