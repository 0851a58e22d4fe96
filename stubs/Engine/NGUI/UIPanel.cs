// Stand-in for NGUI's UIPanel (NGUI is not available here): depth, alpha and the clipping offset; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}
