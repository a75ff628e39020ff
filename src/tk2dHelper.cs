using System;
using UnityEngine;

/// <summary>
/// Extension helpers for 2D Toolkit sprite collections.
/// </summary>
public static class tk2dHelper
{
    /// <summary>
    /// Finds the id of sprite by sprite name, simple implementation of absent tk2dSpriteCollectionData.GetSpriteIdByName
    /// </summary>
    /// <returns>The sprite id.</returns>
    /// <param name="collection">Collection.</param>
    /// <param name="spriteName">Sprite name.</param>
    public static int FindSpriteId(this tk2dSpriteCollectionData collection,string spriteName)
    {
        // Invalid sprite definitions are skipped. The result is -1 when no sprite matches, and on
        // duplicate names the first match wins.
        return Array.FindIndex(collection.spriteDefinitions, (tk2dSpriteDefinition def) => def.Valid && def.name == spriteName);
    }
}
