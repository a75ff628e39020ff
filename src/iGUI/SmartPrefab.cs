using System;
using System.Collections.Generic;
using UnityEngine;

namespace iGUI
{
	/// <summary>
	/// A smart prefab instance without its script type: its top element.
	/// </summary>
	public class SmartPrefab
	{
		private static readonly Dictionary<string, Type> s_scriptTypes = new Dictionary<string, Type>();

		protected SmartPrefab(iGUIElement guiElement)
		{
			GuiElement = guiElement;
		}

		public iGUIElement GuiElement { get; private set; }

		/// <summary>
		/// The script type a prefab name names, when that type is baseType or derives from it
		/// ("iGUISmartPrefab_TournamentEndPopup" for iGUISmartPrefab_TournamentEndPopupBase);
		/// otherwise baseType ("iGUISmartPrefab_ShopItemObject" holds an iGUISmartPrefab_ItemObject).
		/// </summary>
		protected static Type GetScriptType(string prefabName, Type baseType)
		{
			Type named;
			if (!s_scriptTypes.TryGetValue(prefabName, out named))
			{
				named = Engine.FindScriptType(prefabName);
				s_scriptTypes[prefabName] = named;
			}
			return named != null && baseType.IsAssignableFrom(named) ? named : baseType;
		}
	}
}
