/*
 * Exposes a single api.Api component, which is attached to this singleton's game object when the
 * singleton instance is initialized.
 */
using api;
using api.network;
using Newtonsoft.Json;
using UnityEngine;

public class ApiWrapper : GameObjectGameSingleton<ApiWrapper>
{
    public ApiWrapper() {
         
    }

    protected override void InitSingletonInstance()
    {
         this.Api = this.gameObject.AddComponent<api.Api>();
    }

    public api.Api Api { get; private set; }

}
