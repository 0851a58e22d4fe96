// Stand-in for NGUI's UI2DSprite (NGUI is not available here): a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Shader mShader;

	public Sprite sprite2D { get { return mSprite; } set { if (mSprite != value) { mSprite = value; MarkAsChanged(); } } }
	public Shader shader { get { return mShader; } set { if (mShader != value) { mShader = value; MarkAsChanged(); } } }

	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } }

	protected override Rect uvRect
	{
		get
		{
			Texture tex = mainTexture;
			if (tex == null || tex.width <= 0 || tex.height <= 0) return base.uvRect;
			Rect r = mSprite.textureRect;
			return new Rect(r.x / tex.width, r.y / tex.height, r.width / tex.width, r.height / tex.height);
		}
	}

	/// <summary>Simple and Filled sprites take the sprite's size in pixels.</summary>
	public override void MakePixelPerfect()
	{
		if (mSprite == null || mType == Type.Sliced || mType == Type.Tiled) return;
		Rect r = mSprite.rect;
		SetDimensions(Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
	}
}
