// Stand-in for the NGUI UI plugin: UIBasicSprite, UISprite (a sprite of an atlas by name) and UITexture (a texture).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[HideInInspector][SerializeField] Flip mFlip = Flip.Nothing;

	public Flip flip
	{
		get { return mFlip; }
		set { mFlip = value; }
	}
}

public class UISprite : UIBasicSprite
{
	[HideInInspector][SerializeField] UIAtlas mAtlas;
	[HideInInspector][SerializeField] string mSpriteName;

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
}

public class UITexture : UIBasicSprite
{
	[HideInInspector][SerializeField] Texture mTexture;
	[HideInInspector][SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	// Sizes the widget to the texture's pixels.
	public override void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			width = mTexture.width;
			height = mTexture.height;
		}
		base.MakePixelPerfect();
	}
}
