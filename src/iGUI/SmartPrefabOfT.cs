using System;
using UnityEngine;
using log4net;

namespace iGUI
{
	/// <summary>
	/// A smart prefab instance: its top element and its script.
	/// </summary>
	public class SmartPrefab<T> : SmartPrefab where T : SmartObjectBase
	{
		private static ILog LOG = LogManager.GetLogger(typeof(SmartPrefab<T>));

		private SmartPrefab(iGUIElement guiElement, T script) : base(guiElement)
		{
			Script = script;
		}

		public T Script { get; private set; }

		#region Static

		/// <summary>
		/// Creates the prefab named after T.
		/// </summary>
		public static SmartPrefab<T> Create(iGUIContainer parent)
		{
			return Create(parent, typeof(T).Name);
		}

		/// <summary>
		/// Builds the prefab's element under parent, adds the script the prefab name names (T or a
		/// subclass of T) with its element fields filled as the prefab data does, and runs Init.
		/// </summary>
		public static SmartPrefab<T> Create(iGUIContainer parent, string prefabName)
		{
			Type scriptType = GetScriptType(prefabName, typeof(T));
			if (scriptType.IsAbstract)
				throw new ArgumentException("Prefab " + prefabName + " names no script of type " + typeof(T).Name);

			iGUIContainer element = parent.addElement<iGUIContainer>(prefabName);
			T script = (T)Engine.CreateScript(element.gameObject, scriptType);
			NestUnderRootElement(element, script);
			LOG.Debug("Created prefab " + prefabName);

			script.InitSmartObject();
			return new SmartPrefab<T>(element, script);
		}

		/// <summary>
		/// A reference to a prefab instance that already exists (nested in another prefab); its
		/// Init is not run here, the caller runs InitSmartObject.
		/// </summary>
		public static SmartPrefab<T> CreateReferenceFromElement(iGUIElement element)
		{
			T script = element.GetComponent<T>();
			if (script == null)
				script = element.GetComponentInChildren<T>();
			if (script == null)
				throw new ArgumentException("Element " + element.name + " holds no " + typeof(T).Name);

			return new SmartPrefab<T>(element, script);
		}

		/// <summary>
		/// In a dialog prefab every element lies inside the dialog's root element, so that
		/// disabling or removing the root takes the whole dialog with it.
		/// </summary>
		private static void NestUnderRootElement(iGUIContainer element, T script)
		{
			IDialog dialog = script as IDialog;
			iGUIContainer root = dialog != null ? dialog.GetRootElement() as iGUIContainer : null;
			if (root == null || root.container != element)
				return;

			foreach (Transform child in element.transform)
			{
				if (child != root.transform)
					child.SetParent(root.transform, false);
			}
		}

		#endregion
	}
}
