// Stand-in for NGUI's UITexture (NGUI is not available here): a widget showing a whole Texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } } }

	/// <summary>Takes the texture's size in pixels.</summary>
	public override void MakePixelPerfect()
	{
		if (mTexture == null || mType == Type.Sliced || mType == Type.Tiled) return;
		SetDimensions(mTexture.width, mTexture.height);
	}
}
