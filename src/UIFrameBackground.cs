using UnityEngine;

/// <summary>
/// The background under a winning symbol's frame: the sprite stretched to the frame's size, drawn
/// behind the symbol.
/// </summary>
public class UIFrameBackground : MonoBehaviour
{
	public void Init(Vector2 size, Sprite sprite)
	{
		SpriteRenderer r = gameObject.AddComponent<SpriteRenderer>();
		r.sprite = sprite;
		r.sortingOrder = -20;
		Vector2 own = sprite.rect.size;
		transform.localScale = new Vector3(own.x > 0 ? size.x / own.x : 1f, own.y > 0 ? size.y / own.y : 1f, 1f);
	}
}
