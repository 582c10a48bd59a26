// Stands in for NGUI's UIAtlas: one readable texture and the list of sprites cut from it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Texture2D mTexture;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Texture texture
	{
		get { return mTexture; }
		set { mTexture = value as Texture2D; }
	}

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
	}

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData data in mSprites)
		{
			if (data.name == name)
			{
				return data;
			}
		}
		return null;
	}
}
