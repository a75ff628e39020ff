using System.Collections;
using log4net;
using SocialFishing;
using UnityEngine;

/// <summary>
/// The step of the management bootstrap scene: once its loading image has been drawn, loads the
/// management scene, which reads SceneLoader.ManagementParams (no friend: the player's own
/// fishery; a friend: a visit).
/// </summary>
public class ManagementBootstrapLogicDirector : MonoBehaviour
{
    private static ILog LOG = LogManager.GetLogger(typeof(ManagementBootstrapLogicDirector));

    private IEnumerator Start()
    {
        // One frame lets the loading image show before the scene change.
        yield return null;

        SceneLoader.ManagementSceneParams loadParams = SceneLoader.ManagementParams;
        IxleNor.Debug.Assert(loadParams != null, "Management scene parameters are not set");
        LOG.Info(loadParams != null && loadParams.FriendProfile != null
            ? "Loading management, visiting " + loadParams.FriendProfile.UserId
            : "Loading management, owner mode");
        Application.LoadLevel("management");
    }
}
