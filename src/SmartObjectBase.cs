using System;
using System.Reflection;
using UnityEngine;
using log4net;

/// <summary>
/// Base of the smart prefab scripts: the script on a prefab's element whose element fields are
/// filled from the prefab data. SmartPrefab runs Init once the fields are filled; an instance that
/// was only referenced (SmartPrefab.CreateReferenceFromElement) is initialised by InitSmartObject.
/// </summary>
public class SmartObjectBase : MonoBehaviour
{
    private static ILog LOG = LogManager.GetLogger(typeof(SmartObjectBase));

    public void InitSmartObject()
    {
        Init();
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// The default binding of the BindComponents forms: the public field of the script assignable
    /// to T whose name is fieldName (case ignored), else the only such field. Logs and gives the
    /// default value when neither exists.
    /// </summary>
    protected T BindComponent<T>(string fieldName)
    {
        FieldInfo single = null;
        int count = 0;
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!typeof(T).IsAssignableFrom(field.FieldType))
                continue;
            if (string.Equals(field.Name, fieldName, StringComparison.OrdinalIgnoreCase))
                return (T)field.GetValue(this);
            single = field;
            count++;
        }

        if (count == 1)
            return (T)single.GetValue(this);

        LOG.WarnFormat("{0}: no field to bind {1} ({2} of type {3})", GetType().Name, fieldName, count, typeof(T).Name);
        return default(T);
    }
}
