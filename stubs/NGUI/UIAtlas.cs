// Stand-in for NGUI (UIAtlas, UISpriteData): a sprite atlas, here only the list of its sprites by name and
// pixel size.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	// The sprite of that name, or null when the atlas has none.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		foreach (UISpriteData sprite in spriteList)
		{
			if (sprite != null && sprite.name == name)
				return sprite;
		}
		return null;
	}
}
