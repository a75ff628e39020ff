/*
 * Displays one texture inside a GUI container, filled from a catalog asset, a URL, a Resources
 * path, a ready Texture2D or a Facebook profile picture. Every load path records the anchor and
 * scale mode, bumps m_loaderToken and funnels its result into HandleTextureLoadedEvent. That
 * method lazily creates the single child iGUIImage and lays it out. Asynchronous loads capture the
 * token value at request time, so a callback arriving after a newer request, or after destruction,
 * is dropped. The static Create methods add a proxy to a container and start a load on it in one
 * call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using iGUI;
using IxleNor;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Resources;
using IxleNor.Common;
using log4net;

public class iGUIImageProxy : iGUICustomContainer
{
    public enum AnchorPosition
    {
        TopLeft,
        CenterRight,
        Center,
    }
    public enum ScaleMode
    {
        NoScale,
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit,
        ScaleToFitOrOriginal
    }
    
    private AnchorPosition m_anchor;
    private ScaleMode m_scaleMode;

    /// <summary>
    /// Generation counter for load requests; a texture is shown only if it arrives with the current
    /// value, so the latest request wins regardless of completion order.
    /// </summary>
    private int m_loaderToken = 0;

    /// <summary>
    /// Set by OnDestroy so late asynchronous callbacks stop touching the element.
    /// </summary>
    private bool m_destroyed = false;

    /// <summary>
    /// Child image element, created on the first load, set or clear and then reused; null until
    /// then.
    /// </summary>
    private iGUIImage m_image;

    /// <summary>
    /// Adds an empty proxy to the container with Rect(0, 0, 1, 1); no image child exists until a
    /// load, set or clear call.
    /// </summary>
    public static iGUIImageProxy CreateImageProxy(iGUIContainer container)
    {
        return container.addElement<iGUIImageProxy>(new Rect(0, 0, 1, 1));
    }

    public static iGUIImageProxy CreateImageProxyFromAsset(Asset asset, iGUIContainer container)
    {
        return CreateImageProxyFromAsset(asset, container, AnchorPosition.TopLeft,  ScaleMode.NoScale);
    }

    public static iGUIImageProxy CreateImageProxyFromAsset(Asset asset, iGUIContainer container,
                                                                AnchorPosition anchor, ScaleMode scaleMode)
    {
        iGUIImageProxy imageProxy = CreateImageProxy(container);
        imageProxy.LoadImageFromAsset(asset, anchor, scaleMode);
        return imageProxy;
    }

    public static iGUIImageProxy CreateImageProxyFromURL(string url, iGUIContainer container)
    {
        return CreateImageProxyFromURL(url, container, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }

    public static iGUIImageProxy CreateImageProxyFromURL(string url, iGUIContainer container, 
                                                                AnchorPosition anchor, ScaleMode scaleMode)
    {
        iGUIImageProxy imageProxy = CreateImageProxy(container);
        imageProxy.LoadImageFromURL(url, anchor, scaleMode, null, null);
        return imageProxy;
    }

    public static iGUIImageProxy CreateImageProxyFromResources(string path, iGUIContainer container)
    {
        return CreateImageProxyFromResources(path, container, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }

    public static iGUIImageProxy CreateImageProxyFromResources(string path, iGUIContainer container, 
                                                                     AnchorPosition anchor, ScaleMode scaleMode)
    {
        iGUIImageProxy imageProxy = CreateImageProxy(container);
        imageProxy.LoadImageFromResources(path, anchor, scaleMode);
        return imageProxy;
    }

    public static iGUIImageProxy CreateImageProxyFromTexture2D(Texture2D texture, iGUIContainer container)
    {
        return CreateImageProxyFromTexture2D(texture, container, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }

    public static iGUIImageProxy CreateImageProxyFromTexture2D(Texture2D texture, iGUIContainer container, 
                                                                     AnchorPosition anchor, ScaleMode scaleMode)
    {
        iGUIImageProxy imageProxy = CreateImageProxy(container);
        imageProxy.SetImageFromTexture(texture, anchor, scaleMode);
        return imageProxy;
    }

    public void LoadImageFromAsset(Asset asset)
    {
        LoadImageFromAsset(asset, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }
    
    public void LoadImageFromAsset(Asset asset, AnchorPosition anchor, ScaleMode scaleMode)
    {
        m_anchor = anchor;
        m_scaleMode = scaleMode;

        if (asset != null)
        {
            // Clearing first removes the previous picture while the asset loads. SetNoImage bumps
            // the token itself, so the extra increment below gives this request its own value.
            // Example: token 5 becomes 6 for the clear and 7 for this load, and a late callback
            // carrying 5 or 6 is ignored.
            SetNoImage();
            m_loaderToken++;
            // The lambda captures this copy rather than the field, so it remembers which request
            // it belongs to.
            int loaderTokenCopy = m_loaderToken;
            ResourceManager.Instance.LoadTextureAsyncFromAsset(asset, (loadedAsset, texture) =>
            {
                HandleTextureLoadedEvent(loaderTokenCopy, texture);
            });
        }
        else
        {
            SetNoImage();
        }
    }

    private static ILog LOG = LogManager.GetLogger(typeof(iGUIImageProxy));

    /// <summary>
    /// Requests the profile's picture field sized 67 by 60 through FBRequestsHelper, then on
    /// success loads the returned URL through LoadImageFromURL. failedCallback is invoked directly
    /// on both failure paths, so it must be non-null here.
    /// </summary>
    public void LoadFBAvatar(string requestString, AnchorPosition anchor, ScaleMode scaleMode,
                             Action<Texture2D> loadedCallback, Action failedCallback)
    {
        LOG.Debug("LoadFBAvatar: " + requestString);

        int preferredImageWidth = 67;
        int preferredImageHeight = 60;

        FBRequestsHelper.instance.RequestProfileFields(requestString, null,
                                                        new string[] { string.Format("picture.width({0}).height({1})", preferredImageWidth, preferredImageHeight) },
                                                        result =>
                                                        {
                                                            LoadFBAvatarSuccessHandler(result, anchor, scaleMode, loadedCallback, failedCallback);
                                                        }, error => 
                                                        {
                                                            LoadFBAvatarFailedHandler(error, failedCallback);
                                                        });
    }

    private void LoadFBAvatarSuccessHandler(Dictionary<string, object> result,
                                            AnchorPosition anchor, ScaleMode scaleMode,
                                            Action<Texture2D> loadedCallback, Action failedCallback)
    {
        LOG.Debug("LoadFBAvatarSuccessHandler");

        // Expects the URL at result["picture"]["data"]["url"]. Anything missing there, or not a
        // string, counts as a failure and leaves the current image unchanged.
        object avatarUrlObj = HashtableHelper.GetObjectAtPath(result, new string[] { "picture", "data", "url" });
        if (avatarUrlObj != null && avatarUrlObj is string)
        {
            LOG.Debug("Avatar url: " + (string)avatarUrlObj);
            LoadImageFromURL((string)avatarUrlObj, anchor, scaleMode, loadedCallback, failedCallback);
        }
        else
        {
            LOG.Error("Unexpected avatar request result: " + HashtableHelper.DictionaryToString(result));
            failedCallback.Invoke();
        }
    }

    private static void LoadFBAvatarFailedHandler(GraphRequestError error, Action failedCallback)
    {
        LOG.DebugFormat("LoadFBAvatarFailedHandler: {0}/{1}", error.Code, error.ErrorDescription);
        failedCallback.Invoke();
    }
    
    public void LoadImageFromURL(string url, Action failedCallback)
    {
        LoadImageFromURL(url, AnchorPosition.TopLeft, ScaleMode.NoScale, null, failedCallback);
    }
    
    public void LoadImageFromURL(string url)
    {
        LoadImageFromURL(url, AnchorPosition.TopLeft, ScaleMode.NoScale, null, null);
    }

    /// <summary>
    /// Full URL loader that the shorter overloads and the avatar path call. A null url just clears
    /// the image and calls neither callback.
    /// </summary>
    public void LoadImageFromURL(string url, AnchorPosition anchor, ScaleMode scaleMode,
                                 Action<Texture2D> loadedCallback, Action failedCallback)
    {
        m_anchor = anchor;
        m_scaleMode = scaleMode;

        if (url != null)
        {
            SetNoImage();
            m_loaderToken++;
            int loaderTokenCopy = m_loaderToken;
            // loadedCallback runs whenever the download finishes, even when a newer request has
            // made this texture stale and HandleTextureLoadedEvent ignored it. failedCallback is
            // handed straight to the loader.
            ResourceManager.Instance.LoadTextureAsyncFromURL(url, (asset, texture) =>
            {
                HandleTextureLoadedEvent(loaderTokenCopy, texture);
                if (loadedCallback != null)
                {
                    loadedCallback.Invoke(texture);
                }
            }, failedCallback);
        }
        else
        {
            SetNoImage();
        }
    }
    
    public void LoadImageFromResources(string path)
    {
        LoadImageFromResources(path, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }

    /// <summary>
    /// Loads synchronously, so the token is bumped and applied in the same call. Resources.Load
    /// returns null when nothing is at path, and the as cast gives null for a non-texture; either
    /// way the image is cleared.
    /// </summary>
    public void LoadImageFromResources(string path, AnchorPosition anchor, ScaleMode scaleMode)
    {
        m_anchor = anchor;
        m_scaleMode = scaleMode;

        if (path != null)
        {
            m_loaderToken++;
            HandleTextureLoadedEvent(m_loaderToken, Resources.Load(path, typeof(Texture2D)) as Texture2D);
        }
        else
        {
            SetNoImage();
        }
    }

    public void SetImageFromTexture(Texture2D texture)
    {
        SetImageFromTexture(texture, AnchorPosition.TopLeft, ScaleMode.NoScale);
    }

    /// <summary>
    /// Applies an existing texture immediately; its bumped token also cancels any pending
    /// asynchronous load.
    /// </summary>
    public void SetImageFromTexture(Texture2D texture, AnchorPosition anchor, ScaleMode scaleMode)
    {
        m_anchor = anchor;
        m_scaleMode = scaleMode;

        if (texture != null)
        {
            m_loaderToken++;
            HandleTextureLoadedEvent(m_loaderToken, texture);
        }
        else
        {
            SetNoImage();
        }
    }
    
    /// <summary>
    /// Clears the picture and, by bumping the token, cancels any load still in flight.
    /// </summary>
    public void SetNoImage()
    {
        m_loaderToken++;
        HandleTextureLoadedEvent(m_loaderToken, null);
    }

    /// <summary>
    /// Returns null before the first load or clear, and while the image is cleared.
    /// </summary>
    public Texture2D GetImageTexture()
    {
        if (m_image == null)
            return null;
        
        return m_image.image as Texture2D;
    }
    
    /// <summary>
    /// Shows texture only if loaderToken still matches the current request. A null texture empties
    /// the image and skips layout. Otherwise the anchor picks the relative position. The scale mode
    /// picks both Unity's draw mode and whether the image gets size 1 by 1 or its pixel size.
    /// </summary>
    private void HandleTextureLoadedEvent(int loaderToken, Texture2D texture)
    {
        if (m_destroyed)
        {
            return;
        }
        
        if (m_loaderToken == loaderToken)
        {
            if (m_image == null) // image was not created yet
            {
                m_image = addElement<iGUIImage>();
                m_image.passive = true; // no processes (mouse enter, mouse leave) in this image
            }

            m_image.image = texture;

            if (texture != null)
            {
                // calculate position and size
                Vector2 imagePosition = new Vector2(0,0);
                if (m_anchor == AnchorPosition.Center)
                {
                    imagePosition = new Vector2(0.5f, 0.5f);
                }
                else if (m_anchor == AnchorPosition.CenterRight)
                {
                    // Relative position: 1 aligns the image to the right edge, 0.5 centres it vertically.
                    imagePosition = new Vector2(1f, 0.5f);
                }
                else if (m_anchor == AnchorPosition.TopLeft)
                {
                    imagePosition = new Vector2(0,0);
                }
                else
                {
                    // An unknown anchor keeps the top-left position (0, 0) after the assert.
                    IxleNor.Debug.Assert(false, "Unexpected AnchorPosition: " + m_anchor);
                }

                bool stretchImage = false;
                switch (m_scaleMode)
                {
                    // NoScale pairs ScaleToFit with a rect sized to the texture's own width and
                    // height, so the drawing area matches the texture.
                    case ScaleMode.NoScale:
                        m_image.scaleMode = UnityEngine.ScaleMode.ScaleToFit;
                        stretchImage = false;
                        break;
                        
                    case ScaleMode.ScaleAndCrop:
                        m_image.scaleMode = UnityEngine.ScaleMode.ScaleAndCrop;
                        stretchImage = true;
                        break;

                    case ScaleMode.ScaleToFit:
                        m_image.scaleMode = UnityEngine.ScaleMode.ScaleToFit;
                        stretchImage = true;
                        break;
                        
                    case ScaleMode.StretchToFill:
                        m_image.scaleMode = UnityEngine.ScaleMode.StretchToFill;
                        stretchImage = true;
                        break;

                    // Enlarges the drawing area only when needed. With a 100 by 80 container, a
                    // 120 by 60 texture is wider, so it gets size 1 by 1 and Unity fits it inside;
                    // a 64 by 64 texture keeps its pixel size.
                    case ScaleMode.ScaleToFitOrOriginal:
                        m_image.scaleMode = UnityEngine.ScaleMode.ScaleToFit;
                        var containerRect = this.containerRect;
                        if (texture.width > containerRect.width || texture.height > containerRect.height)
                        {
                            stretchImage = true;
                        }
                        else
                        {
                            stretchImage = false;
                        }
                        break;

                    // An unhandled mode logs an error and continues with stretchImage false,
                    // keeping whatever scaleMode the image already had.
                    default:
                        LOG.Error("Scale mode not implemented");
                        break;
                }

                if (stretchImage)
                {
                    // Size 1 by 1 matches the Rect the proxy itself is created with, leaving the
                    // fitting to the Unity scale mode chosen above.
                    m_image.setPositionAndSize(new Rect(imagePosition.x, imagePosition.y, 1, 1));
                }
                else
                {
                    // Uses the texture's pixel width and height as the element size.
                    m_image.setPositionAndSize(new Rect(imagePosition.x, imagePosition.y,
                                                        texture.width, texture.height));
                }
            }

            // Runs for null textures too, so a cleared image also refreshes its layout.
            m_image.refreshRect();
        }
    }

    /// <summary>
    /// Unity calls this when the component is destroyed; pending loader callbacks check the flag
    /// instead of touching the destroyed element.
    /// </summary>
    private void OnDestroy()
    {
        m_destroyed = true;
    }
}
