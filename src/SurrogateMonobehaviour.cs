/// <summary>
/// A coroutine host for code that is not a MonoBehaviour; it survives scene changes.
/// </summary>
public class SurrogateMonobehaviour : GameObjectGameSingleton<SurrogateMonobehaviour>
{
	public static SurrogateMonobehaviour GetSurrogateMonobehaviour()
	{
		return GetInstance();
	}
}
