// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (a sprite collection's definitions).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
}
