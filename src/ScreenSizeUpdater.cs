/*
 * A singleton type built on GameObjectGameSingleton whose instance setup hook does nothing.
 */
using UnityEngine;

public class ScreenSizeUpdater : GameObjectGameSingleton<ScreenSizeUpdater>
{

	protected override void InitSingletonInstance()
	{
	}

}
