using System.Collections;
using UnityEngine;
using SocialFishing;
using log4net;

namespace Minigame
{
	/// <summary>
	/// Logic script of the minigameBootstrap scene: once the loading image has been drawn, loads the
	/// location scene that SceneLoader.LaunchMiniGame put in GameParams.
	/// </summary>
	public class MiniGameBootstrapLogicDirector : MonoBehaviour
	{
		private static ILog LOG = LogManager.GetLogger(typeof(MiniGameBootstrapLogicDirector));

		private IEnumerator Start()
		{
			// One frame for the bootstrap image to show before the location scene replaces it.
			yield return null;

			MiniGameParams gameParams = SceneLoader.GameParams;
			if (gameParams == null || string.IsNullOrEmpty(gameParams.SceneName))
			{
				LOG.Error("No fishing location to load, back to the fishery");
				SceneLoader.LoadManagementSceneOwnerMode();
				yield break;
			}
			LOG.Info("Loading fishing location scene " + gameParams.SceneName);
			Application.LoadLevel(gameParams.SceneName);
		}
	}
}
