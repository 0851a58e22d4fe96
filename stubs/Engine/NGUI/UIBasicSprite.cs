// Stand-in for NGUI's UIBasicSprite (NGUI is not available here): sprite type, border and fill. OnFill makes
// one quad over the widget (cut by fillAmount when Filled), with the texture's UVs and the widget's colour.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected Vector4 mBorder;

	public Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }
	public FillDirection fillDirection { get { return mFillDirection; } set { if (mFillDirection != value) { mFillDirection = value; MarkAsChanged(); } } }
	public float fillAmount { get { return mFillAmount; } set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); } } }
	public Vector4 border { get { return mBorder; } set { if (!mBorder.Equals(value)) { mBorder = value; MarkAsChanged(); } } }

	/// <summary>Part of the texture shown, in 0..1 texture space.</summary>
	protected virtual Rect uvRect { get { return new Rect(0f, 0f, 1f, 1f); } }

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (mainTexture == null) return;
		Vector4 v = drawingDimensions;
		Rect r = uvRect;
		float u0 = r.xMin, u1 = r.xMax, t0 = r.yMin, t1 = r.yMax;
		if (mType == Type.Filled && mFillDirection == FillDirection.Horizontal)
		{
			v.z = v.x + (v.z - v.x) * mFillAmount;
			u1 = u0 + (u1 - u0) * mFillAmount;
		}
		else if (mType == Type.Filled && mFillDirection == FillDirection.Vertical)
		{
			v.w = v.y + (v.w - v.y) * mFillAmount;
			t1 = t0 + (t1 - t0) * mFillAmount;
		}
		verts.Add(new Vector3(v.x, v.y));
		verts.Add(new Vector3(v.x, v.w));
		verts.Add(new Vector3(v.z, v.w));
		verts.Add(new Vector3(v.z, v.y));
		uvs.Add(new Vector2(u0, t0));
		uvs.Add(new Vector2(u0, t1));
		uvs.Add(new Vector2(u1, t1));
		uvs.Add(new Vector2(u1, t0));
		Color32 c = color;
		for (int i = 0; i < 4; i++) cols.Add(c);
	}
}
