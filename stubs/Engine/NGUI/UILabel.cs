// Stand-in for NGUI's UILabel (NGUI is not available here): holds the text and font settings; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;

	public string text { get { return mText; } set { string v = value ?? ""; if (mText != v) { mText = v; MarkAsChanged(); } } }
	public int fontSize { get { return mFontSize; } set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { if (mTrueTypeFont != value) { mTrueTypeFont = value; MarkAsChanged(); } } }
}
