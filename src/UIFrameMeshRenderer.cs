using UnityEngine;

/// <summary>
/// The line frame drawn around a winning symbol: a border of the given width around a rectangle of
/// the given size, textured with the win line's sprite.
/// </summary>
public class UIFrameMeshRenderer : MonoBehaviour
{
	private Sprite lineSprite;
	private Vector2 size;
	private int width;
	/// <summary>
	/// The border's corners, outer and inner, clockwise from the top left.
	/// </summary>
	private Vector3[] vertices = new Vector3[0];

	public void Init(Vector2 size, Sprite lineSprite, int width)
	{
		this.size = size;
		this.lineSprite = lineSprite;
		this.width = width;
		float x = size.x * 0.5f, y = size.y * 0.5f, ix = Mathf.Max(x - width, 0f), iy = Mathf.Max(y - width, 0f);
		vertices = new Vector3[] {
			new Vector3(-x, y), new Vector3(x, y), new Vector3(x, -y), new Vector3(-x, -y),
			new Vector3(-ix, iy), new Vector3(ix, iy), new Vector3(ix, -iy), new Vector3(-ix, -iy)
		};
	}
}
