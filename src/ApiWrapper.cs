using api;
using api.network;
using api.requests.backend;
using iBoxDB.LocalServer;
using Newtonsoft.Json;
using P31RestKit.CustomCallbacks;
using P31RestKit.Demo;
using P31RestKit.Internal;
using P31RestKit.Promise;
using P31RestKit.Unity.JsonDotNet;
using Socialfishing.Logic.Converstations;
using SocialFishing.Logic.Fishing;
using SocialFishing.RestQuery.Model.Converstations;
using SocialFishing.RestQuery.Responses.ConversationPage;
using SocialFishing.UI;
using UnityEngine;

/// <summary>
/// The Api component lives on the singleton's own GameObject, so it is created and destroyed
/// together with it.
/// </summary>
public class ApiWrapper : GameObjectGameSingleton<ApiWrapper>
{
    public ApiWrapper() {
         
    }

    protected override void InitSingletonInstance()
    {
         // Adds a new component each time this runs, so it relies on the singleton running it only
         // once.
         this.Api = this.gameObject.AddComponent<api.Api>();
    }

    public api.Api Api { get; private set; }

}
