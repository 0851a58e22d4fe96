// Stand-in for NGUI's UIWidget (NGUI is not available here). Nothing is drawn: a widget that was marked
// changed rebuilds its geometry through OnFill in LateUpdate (or when UpdateGeometry is called).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	[System.NonSerialized] UIGeometry mGeom;
	[System.NonSerialized] bool mChanged = true;

	public Color color { get { return mColor; } set { if (!mColor.Equals(value)) { mColor = value; MarkAsChanged(); } } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = Mathf.Clamp01(value); color = c; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } } }

	public int width
	{
		get { return mWidth; }
		set
		{
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth) SetDimensions(value, Mathf.RoundToInt(value / aspectRatio));
			else SetDimensions(value, mHeight);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) SetDimensions(Mathf.RoundToInt(value * aspectRatio), value);
			else SetDimensions(mWidth, value);
		}
	}

	protected void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, 2);
		h = Mathf.Max(h, 2);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		MarkAsChanged();
	}

	public virtual Texture mainTexture { get { return null; } set { } }

	/// <summary>Geometry of the last fill.</summary>
	public UIGeometry geometry { get { if (mGeom == null) mGeom = new UIGeometry(); return mGeom; } }

	/// <summary>Corners (x0, y0, x1, y1) of the widget's rectangle around its pivot.</summary>
	public Vector4 drawingDimensions
	{
		get
		{
			int p = (int)mPivot;
			float x0 = -(p % 3) * 0.5f * mWidth;
			float y0 = -(2 - p / 3) * 0.5f * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public virtual void MarkAsChanged() { mChanged = true; }

	/// <summary>
	/// Does nothing here; NGUI's version rounds the widget's position and size to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	public void UpdateGeometry()
	{
		mChanged = false;
		UIGeometry g = geometry;
		g.verts.Clear();
		g.uvs.Clear();
		g.cols.Clear();
		OnFill(g.verts, g.uvs, g.cols);
	}

	protected virtual void OnEnable() { MarkAsChanged(); }

	protected virtual void LateUpdate() { if (mChanged) UpdateGeometry(); }
}
