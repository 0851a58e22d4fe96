/*
 * Serializable inspector data for one frame: sprites and animators for the frame and its
 * background, plus the sizes and pivots used to place them.
 */
using UnityEngine;

[System.Serializable]
public class FrameInfo
{
	public int id;

	[Header("Frame")]
	public Sprite frameSprite;
	public RuntimeAnimatorController frameAnim;

	[Header("Background")]
	public Sprite bgSprite;
	public RuntimeAnimatorController bgAnim;

	[Space(5)]
	public bool withLineColor;
	public Sprite spriteBg;

	public Vector2 size = new Vector2(200.0f, 200.0f);
	public Vector2 pivot = new Vector2(0.0f, 0.0f);

	[Header("Frame Background")]
	public bool useFrameBackground = true;
	public Vector2 sizeBg = new Vector2(200.0f, 200.0f);
	public Vector2 pivotBg = new Vector2(0.0f, 0.0f);
}
