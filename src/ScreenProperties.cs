/*
 * Keeps a lazily computed screen scale and the last seen pixel size, and derives a virtual
 * resolution from them. Every public query first runs Init, which computes the scale once through
 * AdjustScreenScale. Width and Height also run DetectResize, which recomputes the scale when the
 * real pixel size differs from the stored one and then fires the registered callbacks. The scale
 * is a 0.5 step above 1, taken from the DPI ratio, that keeps the virtual size at least 480x320;
 * otherwise it is 1.
 */
using System;
using UnityEngine;
using IxleNor;
using log4net;

public static class ScreenProperties
{
	private static ILog LOG = LogManager.GetLogger( typeof( ScreenProperties ) );
	
	private static float UBER_SMALL_SCREEN_VIRT_WIDTH = 480; //uber small screen (no buttons, virtual resolution)
	private static float UBER_SMALL_SCREEN_VIRT_HEIGHT = 320; //uber small screen (no buttons, virtual resolution)
	private static float SMALL_SCREEN_VIRT_WIDTH = 800; //small screen (virtual resolution)
	private static float SMALL_SCREEN_VIRT_HEIGHT = 600; //small screen (virtual resolution)
	private static float MIN_SCREEN_VIRT_WIDTH = 480; //Minimal screen properties (virtual resolution)
	private static float MIN_SCREEN_VIRT_HEIGHT = 320; //Minimal screen properties (virtual resolution)

	private static float BASE_DPI = 150; //Base dpi for virtual resolution 
	private static float screenScale = 1f; //proportion for not real screen resolution
	private static float screenWidth = 0f;  //Screen resulution width
	private static float screenHeight = 0f; //Screen resulution height
	/// <summary>
	/// Set by AdjustScreenScale and never cleared.
	/// </summary>
	private static bool initialized = false;

	/// <summary>
	/// These are multicast delegates; the sized variant receives the raw pixel size, not the
	/// virtual size.
	/// </summary>
	private static Action onScreenSizeChanged = null;
	private static Action<int,int> onScreenSizeChangedWithSize = null;
	
	public static bool isDeviceHasSmallScreen()
	{
		Init();
		return Height() < SMALL_SCREEN_VIRT_HEIGHT || Width() < SMALL_SCREEN_VIRT_WIDTH;
	}
	
	public static bool isDeviceHasUberSmallScreen()
	{
		Init();
		// Uses <= where the small check uses <, so a virtual size of exactly 480x320 is uber
		// small, and every uber-small screen is also small.
		return Height() <= UBER_SMALL_SCREEN_VIRT_HEIGHT  || Width() <= UBER_SMALL_SCREEN_VIRT_WIDTH ; 
	}
	
	public static float Width()
	{
		Init();
		DetectResize();
		// Pixels are divided by the scale, so a screen 1920 pixels wide at scale 2 gives 960.
		return screenWidth / screenScale;
	}
	
	public static float Height()
	{
		Init();
		DetectResize();
		return screenHeight / screenScale;
	}
	
	public static float DPI()
	{
		Init();
		// Screen.dpi is 0 when unknown; falling back to BASE_DPI makes the DPI ratio 1, so the
		// scale stays 1.
		return Screen.dpi != 0 ? Screen.dpi : BASE_DPI;
	}
	
	public static float Scale()
	{
		Init();
		return screenScale;
	}
	
	private static void Init()
	{
		if( !initialized )
		{
			LOG.Info( "Initializing screen properties" );
			AdjustScreenScale();
		}
	}
	
	public static void RegisterScreenChangeCallback(Action callback)
	{
		onScreenSizeChanged += callback;
	}

	public static void RegisterScreenChangeCallback(Action<int,int> callback)
	{
		onScreenSizeChangedWithSize += callback;
	}
	
	public static void UnRegisterScreenChangeCallback(Action callback)
	{
		onScreenSizeChanged -= callback;
	}

	public static void UnRegisterScreenChangeCallback(Action<int,int> callback)
	{
		onScreenSizeChangedWithSize -= callback;
	}

	public static void DetectResize()
	{
		if ( screenWidth != Screen.width ||
		     screenHeight != Screen.height )
		{
			// A 1x1 size is ignored and the stored size is kept, so the change is checked again on
			// the next query.
			if( Screen.width != 1 && Screen.height != 1 )
			{
				LOG.Warn( "Screen size changed" );
				AdjustScreenScale();
				
				if( onScreenSizeChanged != null )
				{
					onScreenSizeChanged();
				}

				if( onScreenSizeChangedWithSize != null )
				{
					onScreenSizeChangedWithSize((int)screenWidth, (int)screenHeight);
				}
			}
			else
			{
				LOG.Debug( "Screen size changed to 1x1, do not reinitializing." );
			}
		}
	}
	
	public static void AdjustScreenScale()
	{
		// Set before DPI() is called, because DPI() runs Init(), which would otherwise call back
		// into this method endlessly.
		initialized = true;
		LOG.Info( "Adjusting screen scale" );
		float multDpi = DPI() / BASE_DPI;
		
		// Rounds the DPI ratio down to a 0.5 step: 320 dpi gives 2.13, which becomes 2.0.
		multDpi = Mathf.Floor( multDpi * 2f ) / 2f;
		
		// Tries the largest scale first, stepping down by 0.5; e.g. 1280x720 at scale 2 gives
		// 640x360, which fits. Scales of 1 or below are never tried, so screenScale stays 1 when
		// none fits.
		if( screenScale != 1f )
		{
			// Resets to 1 first, so a new size where no larger scale fits does not keep the
			// previous scale.
			screenScale = 1f;
			iGUI.iGUIRoot.setAllRootDpiScale( screenScale );
		}
		for( float dpiScale = multDpi; dpiScale > 1f; dpiScale -= 0.5f )
		{
			float virtWindth = Screen.width / dpiScale;
			float virtHeith = Screen.height / dpiScale;
			
			if( virtWindth >= MIN_SCREEN_VIRT_WIDTH && virtHeith >= MIN_SCREEN_VIRT_HEIGHT )
			{
				screenScale = dpiScale;
				iGUI.iGUIRoot.setAllRootDpiScale( screenScale );
					
				break;
			}
		}
		
		// Stored before the logging below, whose Width() and Height() calls run DetectResize;
		// matching sizes keep that from re-entering this method.
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		LOG.InfoFormat( "Actual screen size: {0}x{1}", Screen.width, Screen.height );
		LOG.InfoFormat( "Actual dpi: {0}({1})", DPI(), Screen.dpi );
		LOG.InfoFormat( "Calculated screen scale:{0}", screenScale );
		LOG.InfoFormat( "Virtual screen size: {0}x{1}", Width(), Height() );
		LOG.InfoFormat( "Small screen: {0}", isDeviceHasSmallScreen() );
		LOG.InfoFormat( "Uber small screen: {0}", isDeviceHasUberSmallScreen() );
	}
}
