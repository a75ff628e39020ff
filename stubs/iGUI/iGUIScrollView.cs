// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIScrollView, a container scrolled over a larger area.
using UnityEngine;

namespace iGUI
{
	public class iGUIScrollView : iGUIContainer
	{
		public Vector2 scrollPosition;
		public float areaWidth;
		public float areaHeight;

		/// <summary>Items move against the scroll position.</summary>
		public override Vector2 childOffset
		{
			get { Vector2 offset = base.childOffset; return new Vector2(offset.x - scrollPosition.x, offset.y - scrollPosition.y); }
		}

		/// <summary>Scrolls at once; the animation time is not waited for.</summary>
		public void scrollTo(Vector2 position, float time)
		{
			scrollPosition = position;
		}
	}
}
