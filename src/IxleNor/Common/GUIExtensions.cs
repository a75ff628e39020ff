/*
 * Extension methods split a Rect into its position and its size as Vector2 values, so
 * Rect(10,20,30,40) gives (10,20) and (30,40).
 */
using UnityEngine;

namespace IxleNor.Common
{
	public static class GUIExtensions
	{
		public static Vector2 GetPosition( this Rect rect )
		{
			return new Vector2( rect.x, rect.y );
		}
		
		public static Vector2 GetSize( this Rect rect )
		{
			return new Vector2( rect.width, rect.height );
		}
	}
}
