// Small replacement of NGUI (Tasharen) written for this project: widgets and panels. No rendering: they only keep state
// (color/alpha, size, depth, text, sprite) for the game code and tests to read.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;

	public UISpriteData() { }
	public UISpriteData(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>
	/// Takes the atlas entry's width and height as they are; NGUI also adds the sprite's padding,
	/// scales by pixel size and rounds odd sizes up to even.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

	/// <summary>
	/// Sizes the widget to the sprite's whole texture; NGUI's UI2DSprite uses the sprite's own
	/// rectangle, so a sprite cut from a larger sheet comes out at the sheet's size here.
	/// </summary>
	public override void MakePixelPerfect()
	{
		if (mSprite == null || mSprite.texture == null) return;
		width = mSprite.texture.width;
		height = mSprite.texture.height;
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = Vector4.zero;	// (center x, center y, width, height); width 0 = no clipping
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public Vector2 GetViewSize()
	{
		if (mClipRange.z > 0f) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}
}
