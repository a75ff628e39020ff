using System;
using System.Collections.Generic;
using System.Reflection;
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
		private static readonly Dictionary<Type, FieldInfo> s_rootFields = new Dictionary<Type, FieldInfo>();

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

			// The script sits on the prefab's top element: the element its script names its root
			// (GetRootElement), which holds all the others, or else a container named after the prefab.
			FieldInfo rootField = GetRootField(scriptType);
			MethodInfo addElement = typeof(iGUIContainer).GetMethod("addElement", new[] { typeof(string) })
				.MakeGenericMethod(rootField != null ? rootField.FieldType : typeof(iGUIContainer));
			iGUIElement element = (iGUIElement)addElement.Invoke(parent, new object[] { rootField != null ? rootField.Name : prefabName });
			element.gameObject.SetActive(false);
			T script = (T)element.gameObject.AddComponent(scriptType);
			if (rootField != null)
				rootField.SetValue(script, element);
			Engine.FillReferences(script);
			element.gameObject.SetActive(true);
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
		/// The element field of the script that its GetRootElement returns, when that is a container;
		/// read once per script type from a copy that is never woken.
		/// </summary>
		private static FieldInfo GetRootField(Type scriptType)
		{
			FieldInfo rootField;
			if (s_rootFields.TryGetValue(scriptType, out rootField))
				return rootField;

			MethodInfo getRootElement = scriptType.GetMethod("GetRootElement", Type.EmptyTypes);
			if (getRootElement != null)
			{
				GameObject probe = new GameObject(scriptType.Name);
				probe.SetActive(false);
				MonoBehaviour script = (MonoBehaviour)probe.AddComponent(scriptType);
				Engine.FillReferences(script);
				object root = getRootElement.Invoke(script, null);
				if (root is iGUIContainer)
					rootField = Array.Find(scriptType.GetFields(BindingFlags.Instance | BindingFlags.Public), field => field.GetValue(script) == root);
				UnityEngine.Object.DestroyImmediate(probe);
			}
			s_rootFields[scriptType] = rootField;
			return rootField;
		}

		#endregion
	}
}
