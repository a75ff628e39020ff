/*
 * Creates an empty placeholder GameObject at once and fills it in later. The static factory adds
 * this component to the placeholder and asks ResourceManager to load the asset asynchronously.
 * When the load finishes, the callback instantiates the loaded object as a child of the
 * placeholder and then calls the optional handler. OnDestroy sets a flag that the callback checks,
 * so a load that finishes after the placeholder is gone is ignored.
 */
using System;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.Resources
{
    public class GameObjectProxy : MonoBehaviour
    {
        /// <summary>
        /// Stays null until ObjectLoadedEventHandler runs, so callers must poll it or pass a
        /// handler.
        /// </summary>
        public GameObject LoadedObject { get; private set;}
        private bool m_destroyed = false;
        private Action<GameObjectProxy> m_loadedHandler;

        public static GameObjectProxy CreateGameObjectFromAsset( Asset asset )
        {
            return CreateGameObjectFromAsset( asset, null );
        }

        public static GameObjectProxy CreateGameObjectFromAsset( Asset asset, Action<GameObjectProxy> loadedHandler )
        {
            GameObject gameObject = new GameObject(asset.Path + "Proxy");
            GameObjectProxy gameObjectProxy = gameObject.AddComponent< GameObjectProxy >();
            // Set before the load request because a cache hit in ResourceManager invokes the
            // callback synchronously, before the next line returns.
            gameObjectProxy.m_loadedHandler = loadedHandler;
            ResourceManager.Instance.LoadObjectAsyncFromAsset( asset, gameObjectProxy.ObjectLoadedEventHandler );
            return gameObjectProxy;
        }

        private void ObjectLoadedEventHandler(string asset, UnityEngine.Object obj)
        {
            if ( m_destroyed ) {
               return;
            }
            IxleNor.Debug.Assert( obj != null, "Could not load asset", "asset:{0}", asset);
            IxleNor.Debug.Assert( obj is GameObject, "Loaded asset is not GameObject");

            GameObject instantiatedObject = GameObject.Instantiate(obj) as GameObject;
            // The world position is read before reparenting and then reapplied as the local
            // position, so the object's own offset becomes relative to the proxy; a prefab at
            // (0,1,0) under a proxy at (5,0,0) ends up at (5,1,0).
            Vector3 pos = instantiatedObject.transform.position;
            instantiatedObject.transform.parent = this.gameObject.transform;
            instantiatedObject.transform.localPosition = pos;
            this.LoadedObject = instantiatedObject;
            if ( m_loadedHandler != null ) {
                m_loadedHandler.Invoke( this );
            }
        }

        void OnDestroy()
        {
            m_destroyed = true;
        }
    }
}
