using System;
using UnityEngine;
using iGUI;
using log4net;

/// <summary>
/// Holds an instance of another smart prefab nested in a prefab. The instance's script is not
/// initialised here: the owner takes a reference (SmartPrefab.CreateReferenceFromElement) and
/// runs InitSmartObject.
/// </summary>
public class iGUISmartObjectHolder : iGUIContainer
{
    private const string PREFAB_PREFIX = "iGUISmartPrefab_";
    private const string HOLDER_SUFFIX = "Holder";

    private static ILog LOG = LogManager.GetLogger(typeof(iGUISmartObjectHolder));

    /// <summary>
    /// The held prefab; when empty it follows from the holder's name: "toolsPanelHolder" holds
    /// "iGUISmartPrefab_ToolsPanel".
    /// </summary>
    public string prefabName;

    private iGUIElement m_instance;

    /// <summary>
    /// The top element of the held instance, made on first use.
    /// </summary>
    public iGUIElement GetInstance()
    {
        if (m_instance == null)
        {
            string heldPrefab = string.IsNullOrEmpty(prefabName) ? PrefabNameFromHolderName(variableName) : prefabName;
            iGUIContainer element = addElement<iGUIContainer>(heldPrefab);
            Type scriptType = Engine.FindScriptType(heldPrefab);
            if (scriptType != null && typeof(SmartObjectBase).IsAssignableFrom(scriptType))
                Engine.CreateScript(element.gameObject, scriptType);
            else
                LOG.Error("Holder " + variableName + ": no smart prefab script " + heldPrefab);
            m_instance = element;
        }
        return m_instance;
    }

    private static string PrefabNameFromHolderName(string holderName)
    {
        string stem = holderName.EndsWith(HOLDER_SUFFIX) ? holderName.Substring(0, holderName.Length - HOLDER_SUFFIX.Length) : holderName;
        return PREFAB_PREFIX + char.ToUpperInvariant(stem[0]) + stem.Substring(1);
    }
}
