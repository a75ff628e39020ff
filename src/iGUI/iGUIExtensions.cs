using System;
using UnityEngine;

namespace iGUI
{
	/// <summary>
	/// Helpers on iGUI elements and on engine types. Points "in a container" (client points) are in
	/// the container's item area and in unscaled units, as positionAndSize takes them; screen
	/// points are in screen pixels, as getAbsoluteRect gives them.
	/// </summary>
	public static class iGUIExtensions
	{
		/// <summary>Vertical field of view of the engine's default camera, in degrees.</summary>
		private const float CAMERA_FIELD_OF_VIEW = 60f;

		#region Elements

		/// <summary>
		/// Takes the element out of its container and destroys it; an element without a container
		/// is destroyed.
		/// </summary>
		public static void RemoveFromParent(this iGUIElement element)
		{
			iGUIContainer parent = element.container;
			if (parent != null)
				parent.removeElement(element);
			else
				UnityEngine.Object.Destroy(element.gameObject);
		}

		public static iGUIContainer GetParentContainer(this iGUIElement element)
		{
			return element.container;
		}

		public static Vector2 PointToClient(this iGUIContainer container, Vector2 screenPoint)
		{
			Rect area = container.getAbsoluteRect();
			Vector2 offset = container.childOffset;
			float scale = container.root.dpiScale;
			return new Vector2((screenPoint.x - area.x - offset.x) / scale, (screenPoint.y - area.y - offset.y) / scale);
		}

		public static Vector2 PointToScreen(this iGUIContainer container, Vector2 clientPoint)
		{
			Rect area = container.getAbsoluteRect();
			Vector2 offset = container.childOffset;
			float scale = container.root.dpiScale;
			return new Vector2(area.x + offset.x + clientPoint.x * scale, area.y + offset.y + clientPoint.y * scale);
		}

		/// <summary>
		/// setPosition reads a value in [-1, 1] as a part of the container; this places the element
		/// at that many pixels instead (a nonzero value is moved just past one pixel).
		/// </summary>
		public static void SetPositionFixed(this iGUIElement element, Vector2 position)
		{
			element.setPosition(new Vector2(ToPixels(position.x), ToPixels(position.y)));
		}

		private static float ToPixels(float value)
		{
			if (value == 0f || Math.Abs(value) > 1f)
				return value;
			return value > 0f ? 1.001f : -1.001f;
		}

		/// <summary>True when the mouse is over the container or one of the elements in it.</summary>
		public static bool IsMouseOverWithChildren(this iGUIContainer container)
		{
			for (iGUIElement element = iGUIRoot.mouseOverElement; element != null; element = element.container)
			{
				if (element == container)
					return true;
			}
			return false;
		}

		/// <summary>True when the container or a container it is in is passive.</summary>
		public static bool IsActuallyPassive(this iGUIContainer container)
		{
			for (iGUIElement element = container; element != null; element = element.container)
			{
				if (element.passive)
					return true;
			}
			return false;
		}

		public static iGUIButtonActionWrapper WrapButtonClickCallback(this iGUIElement button, iGUIEventCallback callback)
		{
			return iGUIButtonActionWrapper.WrapButtonClickCallback(button, callback);
		}

		#endregion

		#region Rect

		public static float GetArea(this Rect rect)
		{
			return Math.Max(0f, rect.width) * Math.Max(0f, rect.height);
		}

		public static float GetIntersectionArea(this Rect rect, Rect other)
		{
			float width = Math.Min(rect.xMax, other.xMax) - Math.Max(rect.xMin, other.xMin);
			float height = Math.Min(rect.yMax, other.yMax) - Math.Max(rect.yMin, other.yMin);
			return width > 0f && height > 0f ? width * height : 0f;
		}

		#endregion

		#region Camera

		/// <summary>
		/// The screen point (GUI space, y down) a world point is seen at through a perspective
		/// camera of the default field of view; no camera looks from the origin along z. A point
		/// behind the camera maps to a point off the screen.
		/// </summary>
		public static Vector2 WorldToGUIPoint(this Camera camera, Vector3 worldPoint)
		{
			Vector3 local = camera != null ? camera.transform.InverseTransformPoint(worldPoint) : worldPoint;
			if (local.z <= 0f)
				return new Vector2(-Screen.width, -Screen.height);

			float focal = Screen.height / 2f / (float)Math.Tan(CAMERA_FIELD_OF_VIEW * Math.PI / 360.0);
			return new Vector2(Screen.width / 2f + local.x * focal / local.z, Screen.height / 2f - local.y * focal / local.z);
		}

		#endregion
	}
}
