using System;
using System.Collections;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;
using log4net;

namespace SocialFishing.Resources.Internal
{
    /// <summary>
    /// One load for the ResourceManager: an asset, a texture from a URL or a scene. The game ships
    /// no asset bundles, so assets and scenes come from Resources and the player. An asset or
    /// texture wrapper removes itself once its handler ran; a scene wrapper stays until the scene is
    /// unloaded.
    /// </summary>
    public class ResourceBundleWrapper : MonoBehaviour
    {
        private static ILog LOG = LogManager.GetLogger( typeof(ResourceBundleWrapper) );

        private string m_pausedInLevel;

        /// <summary>
        /// The bundle (or scene) this wrapper holds, null while it holds none.
        /// </summary>
        public string LoadedBundle { get; private set; }

        #region Assets

        public void LoadTextureAsyncFromMainBundle( Asset asset, ResourceManager.TextureLoadedEventHandler handler )
        {
            StartCoroutine( LoadFromResourcesRoutine( asset, typeof(Texture2D), obj => handler( asset.Path, obj as Texture2D ) ) );
        }

        public void LoadObjectAsyncFromMainBundle( Asset asset, ResourceManager.ObjectLoadedEventHandler handler )
        {
            StartCoroutine( LoadFromResourcesRoutine( asset, typeof(UnityEngine.Object), obj => handler( asset.Path, obj ) ) );
        }

        public void LoadTextureAsyncFromURL( string url, ResourceManager.TextureLoadedEventHandler handler, Action failedCallback )
        {
            StartCoroutine( LoadTextureFromURLRoutine( url, handler, failedCallback ) );
        }

        /// <summary>
        /// Holds the loads back until the next scene is there.
        /// </summary>
        public void PauseForSceneChange()
        {
            m_pausedInLevel = Application.loadedLevelName;
        }

        private IEnumerator LoadFromResourcesRoutine( Asset asset, Type type, Action<UnityEngine.Object> done )
        {
            yield return null;
            while ( IsPaused() ) {
                yield return null;
            }
            UnityEngine.Object obj = UnityEngine.Resources.Load( asset.Path, type );
            if ( obj == null ) {
                LOG.Warn( "Resource not found: " + asset.Path );
            }
            done( obj );
            Destroy( this );
        }

        private IEnumerator LoadTextureFromURLRoutine( string url, ResourceManager.TextureLoadedEventHandler handler, Action failedCallback )
        {
            WWW www = new WWW( url );
            while ( !www.isDone || IsPaused() ) {
                yield return null;
            }
            Texture2D texture = new Texture2D( 2, 2 );
            if ( !string.IsNullOrEmpty( www.error ) || !texture.LoadImage( www.bytes ) ) {
                LOG.Warn( "Texture loading failed: " + url + " " + www.error );
                if ( failedCallback != null ) {
                    failedCallback();
                }
            } else {
                handler( url, texture );
            }
            Destroy( this );
        }

        private bool IsPaused()
        {
            if ( m_pausedInLevel != null && m_pausedInLevel != Application.loadedLevelName ) {
                m_pausedInLevel = null;
            }
            return m_pausedInLevel != null;
        }

        #endregion

        #region Scenes

        public void LoadLevelAsyncFromResources( string sceneName, ResourceManager.SceneLoadingProgressEventHandler handler )
        {
            LoadedBundle = sceneName;
            StartCoroutine( LoadLevelRoutine( sceneName, handler ) );
        }

        /// <summary>
        /// With no asset bundles, the scene is in the player: the url is only kept as the bundle
        /// name, and loading cannot fail.
        /// </summary>
        public void LoadLevelAsyncFromBundle( string sceneName, string url, ResourceManager.SceneLoadingProgressEventHandler handler, ResourceManager.SceneLoadingFailedHandler failedHandler )
        {
            LOG.Debug( "No asset bundles; loading scene " + sceneName + " instead of " + url );
            LoadedBundle = url;
            StartCoroutine( LoadLevelRoutine( sceneName, handler ) );
        }

        public void UnloadLoadedSceneBundle()
        {
            LoadedBundle = null;
            Destroy( this );
        }

        /// <summary>
        /// The engine replaces the scene at the end of the frame; progress 1 is reported after it.
        /// </summary>
        private IEnumerator LoadLevelRoutine( string sceneName, ResourceManager.SceneLoadingProgressEventHandler handler )
        {
            if ( handler != null ) {
                handler( 0f );
            }
            Application.LoadLevel( sceneName );
            yield return null;
            if ( handler != null ) {
                handler( 1f );
            }
        }

        #endregion
    }
}
