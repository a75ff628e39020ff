/*
 * Gives the largest dialog height as 315 virtual units times the current screen scale, so 630 at
 * scale 2.
 */
using UnityEngine;
using IxleNor;

public static class GUIConstants
{
	
	public static float MaxDialogHeight()
	{
		return 315 * ScreenProperties.Scale();
	}
}
