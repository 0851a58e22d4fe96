/*
 * Serializable grouping of an id with the sprite and label that display it.
 */
using System;

[Serializable]
public class PayoutsItem {
	public int id;
	public UI2DSprite image;
	public UILabel text;
}
