// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIContainer, an element holding elements.
// Its items are the elements on its child transforms.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace iGUI
{
	public class iGUIContainer : iGUIElement
	{
		public iGUILayout layout = iGUILayout.Free;

		/// <summary>The child elements, ordered by order (ties keep the transform order).</summary>
		public iGUIElement[] items
		{
			get
			{
				List<iGUIElement> result = new List<iGUIElement>();
				for (int i = 0; i < transform.childCount; i++)
				{
					iGUIElement element = transform.GetChild(i).GetComponent<iGUIElement>();
					if (element != null)
						result.Add(element);
				}
				return result.OrderBy(element => element.order).ToArray();
			}
		}

		/// <summary>Space kept free around the items (a window's padding).</summary>
		protected virtual RectOffset framePadding
		{
			get { return null; }
		}

		/// <summary>The area the items are placed in, relative to this element's rect.</summary>
		public Rect containerRect
		{
			get
			{
				Rect own = rect;
				RectOffset p = framePadding;
				if (p == null)
					return new Rect(0, 0, own.width, own.height);
				return new Rect(p.left, p.top, own.width - p.left - p.right, own.height - p.top - p.bottom);
			}
		}

		/// <summary>Where the items' rects start, relative to this element's absolute rect.</summary>
		public virtual Vector2 childOffset
		{
			get { Rect area = containerRect; return new Vector2(area.x, area.y); }
		}

		#region Elements
		public T addElement<T>() where T : iGUIElement
		{
			return addElement<T>(typeof(T).Name);
		}

		public T addElement<T>(Rect positionAndSize) where T : iGUIElement
		{
			T element = addElement<T>();
			element.setPositionAndSize(positionAndSize);
			return element;
		}

		/// <summary>Makes a child object called elementName holding a new T, after the other items.</summary>
		public T addElement<T>(string elementName) where T : iGUIElement
		{
			int nextOrder = 0;
			foreach (iGUIElement item in items)
				nextOrder = Mathf.Max(nextOrder, item.order + 1);
			GameObject child = new GameObject(elementName);
			child.transform.parent = transform;
			T element = child.AddComponent<T>();
			element.order = nextOrder;
			return element;
		}

		/// <summary>Takes the element out of the items at once and destroys its object.</summary>
		public void removeElement(iGUIElement element)
		{
			if (element == null || element.container != this)
				return;
			element.transform.parent = null;
			Object.Destroy(element.gameObject);
		}

		public void removeAll()
		{
			foreach (iGUIElement item in items)
				removeElement(item);
		}
		#endregion
	}
}
