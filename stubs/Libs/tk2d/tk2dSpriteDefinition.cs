// Stand-in for 2D Toolkit's tk2dSpriteDefinition (one sprite of a collection).
public class tk2dSpriteDefinition
{
	public string name = string.Empty;

	/// <summary>An unnamed definition is an empty slot.</summary>
	public bool Valid
	{
		get { return name.Length != 0; }
	}
}
