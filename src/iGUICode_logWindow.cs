/*
 * A scene script whose only button loads gameSimulatorScene again; Awake stores the instance for
 * getInstance.
 */
using UnityEngine;

public class iGUICode_logWindow : MonoBehaviour
{

	[HideInInspector] public iGUI.iGUIButton button1;

	[HideInInspector] public iGUI.iGUIRoot root1;

	private static iGUICode_logWindow instance;

	private void Awake()
	{
		instance = this;
	}

	public static iGUICode_logWindow getInstance()
	{
		return instance;
	}

	public void button1_Click(iGUI.iGUIButton caller)
	{
		Application.LoadLevel("gameSimulatorScene");
	}
}
