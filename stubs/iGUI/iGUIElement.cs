// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIElement, the base of every element.
// The element tree is the transform tree; nothing is drawn (player/ prints the tree), animations
// apply their end state at once, and click() stands in for the mouse.
using UnityEngine;

namespace iGUI
{
	public class iGUIElement : MonoBehaviour
	{
		#region Fields
		public bool passive;
		public Rect positionAndSize = new Rect(0, 0, 1, 1);
		public GUIStyle style = new GUIStyle();
		public int order;
		public int layer;
		public float opacity = 1f;
		public bool ignoreMouseOver;
		public RectOffset margin = new RectOffset();
		public iGUIEventCallback clickCallback;

		private string m_variableName;
		#endregion

		#region Tree
		/// <summary>Name of the code-behind field holding the element; the object's name when unset.</summary>
		public string variableName
		{
			get { return m_variableName ?? name; }
			set { m_variableName = value; }
		}

		/// <summary>The iGUIContainer on the parent transform, null for a root or a detached element.</summary>
		public iGUIContainer container
		{
			get
			{
				Transform parent = transform.parent;
				return parent != null ? parent.GetComponent<iGUIContainer>() : null;
			}
		}

		public iGUIRoot root
		{
			get
			{
				iGUIElement element = this;
				while (element != null && !(element is iGUIRoot))
					element = element.container;
				return element != null ? (iGUIRoot)element : iGUIRoot.instance;
			}
		}
		#endregion

		#region Geometry
		/// <summary>
		/// The rect inside the container's area, in screen pixels. As in iGUI, a value in [-1, 1] of
		/// positionAndSize is relative (a size is a part of the area, a position places the element
		/// between the area's start and end), any other value is in unscaled pixels times dpiScale.
		/// </summary>
		public Rect rect
		{
			get
			{
				iGUIContainer parent = container;
				Rect area = parent != null ? parent.containerRect : new Rect(0, 0, Screen.width, Screen.height);
				iGUIRoot r = root;
				float scale = r != null ? r.dpiScale : 1f;
				Rect p = positionAndSize;
				float w = isRelative(p.width) ? p.width * area.width - margin.left - margin.right : p.width * scale;
				float h = isRelative(p.height) ? p.height * area.height - margin.top - margin.bottom : p.height * scale;
				float x = isRelative(p.x) ? p.x * (area.width - w - margin.left - margin.right) : p.x * scale;
				float y = isRelative(p.y) ? p.y * (area.height - h - margin.top - margin.bottom) : p.y * scale;
				return new Rect(x + margin.left, y + margin.top, w, h);
			}
		}

		private static bool isRelative(float value)
		{
			return value >= -1f && value <= 1f;
		}

		/// <summary>The rect in screen pixels.</summary>
		public virtual Rect getAbsoluteRect()
		{
			Rect own = rect;
			iGUIContainer parent = container;
			if (parent == null)
				return own;
			Rect parentRect = parent.getAbsoluteRect();
			Vector2 offset = parent.childOffset;
			return new Rect(parentRect.x + offset.x + own.x, parentRect.y + offset.y + own.y, own.width, own.height);
		}

		public void setPositionAndSize(Rect value)
		{
			positionAndSize = value;
		}

		public void setPosition(Vector2 position)
		{
			positionAndSize = new Rect(position.x, position.y, positionAndSize.width, positionAndSize.height);
		}

		public void setX(float x)
		{
			setPosition(new Vector2(x, positionAndSize.y));
		}

		public void setY(float y)
		{
			setPosition(new Vector2(positionAndSize.x, y));
		}

		public void setWidth(float width)
		{
			positionAndSize = new Rect(positionAndSize.x, positionAndSize.y, width, positionAndSize.height);
		}

		public void setHeight(float height)
		{
			positionAndSize = new Rect(positionAndSize.x, positionAndSize.y, positionAndSize.width, height);
		}

		public void setMargin(RectOffset value)
		{
			margin = value ?? new RectOffset();
		}

		/// <summary>The rect is worked out whenever it is read, so there is nothing to refresh.</summary>
		public void refreshRect()
		{
		}
		#endregion

		#region State
		public void setEnabled(bool value)
		{
			enabled = value;
		}

		public void setOrder(int value)
		{
			order = value;
		}

		public void setLayer(int value)
		{
			layer = value;
		}

		public void setOpacity(float value)
		{
			opacity = value;
		}

		/// <summary>Puts the element after its siblings.</summary>
		public void bringToFrontLate()
		{
			iGUIContainer parent = container;
			if (parent == null)
				return;
			foreach (iGUIElement sibling in parent.items)
			{
				if (sibling != this && sibling.order >= order)
					order = sibling.order + 1;
			}
		}

		/// <summary>Nothing is drawn, so a style needs no refresh.</summary>
		public void refreshStyle()
		{
		}

		/// <summary>Animations end at once (fadeTo, moveTo), so none is left running.</summary>
		public void refreshAnimations()
		{
		}

		public void fadeTo(float targetOpacity, float time)
		{
			setOpacity(targetOpacity);
		}

		public void fadeTo(float targetOpacity, float delay, float time)
		{
			setOpacity(targetOpacity);
		}

		public void moveTo(Rect target, float time)
		{
			setPositionAndSize(target);
		}
		#endregion

		#region Input stand-in
		/// <summary>True when the element takes input: alive, enabled and active up the tree, not passive.</summary>
		public bool isClickable
		{
			get
			{
				if (!this || passive || !enabled || !gameObject.activeInHierarchy)
					return false;
				for (iGUIContainer parent = container; parent != null; parent = parent.container)
				{
					if (!parent.enabled || parent.passive)
						return false;
				}
				return true;
			}
		}

		/// <summary>The mouse stand-in: runs clickCallback when the element takes input; true if it ran.</summary>
		public bool click()
		{
			if (clickCallback == null || !isClickable)
				return false;
			iGUIRoot.mouseOverElement = this;
			clickCallback(this);
			return true;
		}
		#endregion
	}
}
