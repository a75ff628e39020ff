/*
 * Classifies the device by GPU name: it is weak when the graphics device name holds Adreno with
 * 200 or 205, or one of three PowerVR SGX names, while the medium check always returns false.
 */
using UnityEngine;

public static class DeviceProperties
{
	public static bool isDeveiceWeak()
	{
		// The substring checks are case-sensitive, and && binds tighter than ||, so each Adreno
		// line needs both of its parts.
		if ( (SystemInfo.graphicsDeviceName.Contains("Adreno"))   && SystemInfo.graphicsDeviceName.Contains("200") ||
			  (SystemInfo.graphicsDeviceName.Contains("Adreno"))   && SystemInfo.graphicsDeviceName.Contains("205") ||
			  (SystemInfo.graphicsDeviceName.Contains("PowerVR SGX 530"))                                           ||
			  (SystemInfo.graphicsDeviceName.Contains("PowerVR SGX 535"))                                           ||
			  (SystemInfo.graphicsDeviceName.Contains("PowerVR SGX 540"))                                            )
		{
			return true;
		}
		
		return false;
		
	}
	
	public static bool isDeveiceMedium()
	{
		
		return false;
		
	}

}
