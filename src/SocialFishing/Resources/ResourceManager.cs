/*
 * Central loader for textures, objects and scenes, reached through the lazily created Instance
 * singleton. First access also creates a holder GameObject that survives scene loads. Each load
 * request adds a new ResourceBundleWrapper component to that holder and hands the asynchronous
 * work to it. Texture and object requests first check caches keyed by Asset.Path and call the
 * handler synchronously on a hit. Scene loads record their wrapper by scene name so that
 * UnloadLevel and UnloadAllLevels can find and unload it later.
 */
using System.Collections.Generic;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Resources.Internal;
using UnityEngine;
using IxleNor;
using log4net;

namespace SocialFishing.Resources
{
    public class ResourceManager
    {
        public delegate void SceneLoadingProgressEventHandler( float progress );
        public delegate void SceneLoadingFailedHandler();
        public delegate void DestroyEventHandler( ResourceBundleWrapper bundle );

        public delegate void TextureLoadedEventHandler(string asset, Texture2D texture);
        public delegate void ObjectLoadedEventHandler(string asset, Object obj);

        private static ILog LOG = LogManager.GetLogger( typeof(ResourceBundleWrapper) );

        private static ResourceManager s_instance = null;
        private static GameObject s_resourceBundleWrappersHolder = null;

        private Dictionary<string, ResourceBundleWrapper> m_resourceLoaderByBundleName = new Dictionary<string, ResourceBundleWrapper>();
        /// <summary>
        /// Keyed by scene name; Dictionary.Add throws on a name that is already present, so a scene
        /// must be unloaded before it is loaded again.
        /// </summary>
        private Dictionary<string, ResourceBundleWrapper> m_sceneLoaderBySceneName = new Dictionary<string, ResourceBundleWrapper>();
        /// <summary>
        /// Both caches are read by the CheckGet...FromCache methods and filled only through the
        /// StoreLoaded...InCache methods.
        /// </summary>
        private Dictionary<string, Texture2D>             m_textureByAssetPath = new Dictionary<string, Texture2D>();
        private Dictionary<string, Object>                m_gameObjectByAssetPath = new Dictionary<string, Object>();
        /// <summary>
        /// Read when the manager is constructed; supplies the storage path used by
        /// GetBundlePathForScene.
        /// </summary>
        private ConfigReader                              m_serverConfig = new ConfigReader( "_Configs/server" );

        public ResourceManager() {;}

        public static ResourceManager Instance {
            get 
            {
                // CreateBundleWrapper depends on the holder created here, so the manager must be
                // reached through this property before any load is requested.
                if ( s_instance == null ) {
                    s_instance = new ResourceManager();
                    s_resourceBundleWrappersHolder = new GameObject( "ResourceBundleWrappersHolder" );
                    // Keeps the holder, and every wrapper component attached to it, alive across
                    // scene changes so that running loads are not torn down.
                    Object.DontDestroyOnLoad( s_resourceBundleWrappersHolder );
                }
                return s_instance;
            }
        }

        public bool CanLoadResource( Asset asset) {
            return true;
        }

        public void LoadTextureAsyncFromAsset(Asset asset, TextureLoadedEventHandler handler)
        {
            // On a cache hit the handler runs synchronously, before this method returns.
            if ( CheckGetTextureFromCache( asset, handler ) ) {
                return;
            }
            // for now we will always load from the main bundle
            string bundlePath = GetBundlePathForAsset( asset );
            // GetBundlePathForAsset returns string.Empty, so every cache miss takes this branch;
            // with any other path no load would start and the handler would never be called.
            if ( bundlePath.Equals( string.Empty ) ) {
                // A new wrapper is created for each miss, so repeated requests for the same path
                // made before the first load completes each start their own load.
                ResourceBundleWrapper bundle = CreateBundleWrapper();
                bundle.LoadTextureAsyncFromMainBundle(asset, handler);
            }
        }

        public bool IsTextureInCache( Asset asset )
        {
            return m_textureByAssetPath.ContainsKey( asset.Path );
        }

        public void LoadTextureAsyncFromURL( string url, TextureLoadedEventHandler handler, System.Action failedCallback )
        {
            // URL loads bypass both caches and are not registered in either map.
            ResourceBundleWrapper bundle = CreateBundleWrapper();
            bundle.LoadTextureAsyncFromURL( url, handler, failedCallback );
        }

        public void LoadObjectAsyncFromAsset(Asset asset, ObjectLoadedEventHandler handler)
        {
            if ( CheckGetObjectFromCache( asset, handler) ) {
                return;
            }
          // for now we will always load from the main bundle
            string bundlePath = GetBundlePathForAsset( asset );
            if ( bundlePath.Equals( string.Empty ) ) {
                ResourceBundleWrapper bundle = CreateBundleWrapper();
                bundle.LoadObjectAsyncFromMainBundle(asset, handler);
            }
        }

        public bool IsObjectInCache( Asset asset )
        {
            return m_gameObjectByAssetPath.ContainsKey( asset.Path );
        }

        public void PauseObjectsLoadingForSceneLoading()
        {
            foreach( ResourceBundleWrapper bundleWrapper in m_resourceLoaderByBundleName.Values )
            {
                bundleWrapper.PauseForSceneChange();
            }
        }

        public void LoadLevelAsyncFromResources(string sceneName, SceneLoadingProgressEventHandler handler)
        {
            ResourceBundleWrapper bundle = CreateBundleWrapper();
            // The scene is registered before loading starts, so UnloadLevel can find it while the
            // load is still running.
            m_sceneLoaderBySceneName.Add( sceneName, bundle );
            bundle.LoadLevelAsyncFromResources( sceneName, handler );
        }

        public void LoadLevelAsyncFromBundle( string sceneName, SceneLoadingProgressEventHandler handler, SceneLoadingFailedHandler failedLoadingHandler )
        {
            ResourceBundleWrapper bundle = CreateBundleWrapper();
            m_sceneLoaderBySceneName.Add( sceneName, bundle );
            // The bundle URL is built by GetBundlePathForScene from the server pool address and
            // the configured storage path.
            bundle.LoadLevelAsyncFromBundle( sceneName, GetBundlePathForScene(sceneName), handler, failedLoadingHandler );
        }

        public void LoadLevelAsyncFromBundle(string sceneName, SceneLoadingProgressEventHandler handler)
        {
            LoadLevelAsyncFromBundle( sceneName, handler, null );
        }

        public void UnloadLevel(string sceneName)
        {
            ResourceBundleWrapper wrapper;
            // TryGetValue leaves wrapper null when the scene is unknown, which leads to the else
            // branch.
            m_sceneLoaderBySceneName.TryGetValue( sceneName, out wrapper );
            if ( wrapper != null ) {
                wrapper.UnloadLoadedSceneBundle();
                // do not wait for the event just forget about it immediatelly
                m_sceneLoaderBySceneName.Remove( sceneName );
            } else {
                LOG.Debug( "Scene not found" );
            }
        }

        public void UnloadAllLevels()
        {
            // The keys are copied first because UnloadLevel removes entries, and changing a
            // Dictionary while enumerating its Keys throws InvalidOperationException.
            var copy = new string[ m_sceneLoaderBySceneName.Count ];
            m_sceneLoaderBySceneName.Keys.CopyTo( copy, 0 );
            foreach( var sceneName in copy ) {
                UnloadLevel(sceneName);
            }
        }

        private string GetBundlePathForAsset( Asset asset)
        {
            return string.Empty;
        }

        private string GetBundlePathForScene(string sceneName)
        {
            // Plain concatenation with no separators: for address A, storage path P and scene
            // "Lake" the result is A + P + "sceneLake.unity3d", so A and P must supply any slashes
            // themselves.
            return Balancer.GetInstance().AndroidApacheServerPool.GetAddress() +
                    m_serverConfig.GetValue( "android_bundle_storage_path" ) +
                    "scene" + sceneName + ".unity3d";
        }

        private void ForgetBundleWrapper( ResourceBundleWrapper bundle )
        {
            // The wrapper's LoadedBundle value serves as the key into
            // m_resourceLoaderByBundleName.
            ForgetBundleWrapperForBundleName( bundle.LoadedBundle );
        }

        private ResourceBundleWrapper CreateBundleWrapper()
        {
            // Each call adds another component to the shared holder rather than reusing an
            // existing one.
            return s_resourceBundleWrappersHolder.AddComponent<ResourceBundleWrapper>();
        }

        private ResourceBundleWrapper GetBundleWrapperForBundleName( string bundlePathForAsset )
        {
            LOG.Debug("Retriving bundle with name " + bundlePathForAsset);
            // Returns null rather than throwing when no wrapper is registered under the name.
            if ( m_resourceLoaderByBundleName.ContainsKey( bundlePathForAsset ) ) {
                return m_resourceLoaderByBundleName[ bundlePathForAsset ];
            } else {
                return null;
            }
        }

        private void RememberBundleWrapperForBundleName(ResourceBundleWrapper bundle, string bundlePathForAsset)
        {
            LOG.Debug("Remembering bundle with name " + bundlePathForAsset);
            // Dictionary.Add throws if the name is already registered.
            m_resourceLoaderByBundleName.Add( bundlePathForAsset, bundle );
        }

        private void ForgetBundleWrapperForBundleName( string bundlePathForAsset )
        {
            LOG.Debug("Forgetting bundle with name " + bundlePathForAsset);
            // Dictionary.Remove on a missing key does nothing and does not throw.
            m_resourceLoaderByBundleName.Remove( bundlePathForAsset );
        }

        private bool CheckGetTextureFromCache( Asset asset, TextureLoadedEventHandler handler )
        {
            if ( m_textureByAssetPath.ContainsKey( asset.Path ) ) {
                // The cached texture is handed over directly, so every caller receives the same
                // instance.
                handler.Invoke( asset.Path, m_textureByAssetPath[ asset.Path ] );
                return true;
           }
            return false;
        }

        private bool CheckGetObjectFromCache( Asset asset, ObjectLoadedEventHandler handler )
        {
            if ( m_gameObjectByAssetPath.ContainsKey( asset.Path ) ) {
                // The cached entry is the loaded asset itself, so a caller such as GameObjectProxy
                // must instantiate it rather than use it in place.
                handler.Invoke( asset.Path, m_gameObjectByAssetPath[ asset.Path ] );
                return true;
            }
            return false;        
        }

        private void StoreLoadedTextureInCache( string asset, Texture2D texture )
        {
            if ( m_textureByAssetPath.ContainsKey( asset ) ) {
                // should never happened since we check for item already in cache before loading it
                LOG.Warn( "  Texture already in cache! " + asset ); 
            } else {
                // A duplicate path is only logged, and the first stored texture stays in the
                // cache.
                m_textureByAssetPath.Add( asset, texture );
            }
        }

        private void StoreLoadedObjectInCache( string asset, Object obj )
        {
            if ( m_gameObjectByAssetPath.ContainsKey( asset ) ) {
                // should never happened since we check for item already in cache before loading it
                LOG.Warn( "  Object already in cache! " + asset ); 
            } else {
                // A duplicate path is only logged, and the first stored object stays in the cache.
                m_gameObjectByAssetPath.Add( asset, obj );
            }
        }
    }
}
