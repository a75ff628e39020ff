using UnityEngine;

/// <summary>
/// Keeps the last awoken instance in a static field. getInstance returns null until Awake has run.
/// </summary>
public class iGUISmartPrefab_ObjResourceIncomeBigObject : MonoBehaviour
{
	private static iGUISmartPrefab_ObjResourceIncomeBigObject instance;

	void Awake()
	{	
		instance = this;
	}

	public static iGUISmartPrefab_ObjResourceIncomeBigObject getInstance()
	{
		return instance;
	}
}
