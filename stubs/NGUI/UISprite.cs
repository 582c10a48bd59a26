// Stands in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public override Texture mainTexture
	{
		get { return mAtlas != null ? mAtlas.texture : null; }
	}

	/// <summary>The atlas entry named by spriteName; a blank entry covering the whole atlas
	/// texture when the atlas has none of that name; null without an atlas.</summary>
	public UISpriteData GetAtlasSprite()
	{
		if (mAtlas == null)
		{
			return null;
		}
		UISpriteData data = mAtlas.GetSprite(mSpriteName);
		if (data == null)
		{
			data = new UISpriteData();
			data.name = mSpriteName;
			if (mAtlas.texture != null)
			{
				data.width = mAtlas.texture.width;
				data.height = mAtlas.texture.height;
			}
		}
		return data;
	}
}
