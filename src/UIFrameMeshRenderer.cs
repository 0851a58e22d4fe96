using UnityEngine;

/// <summary>
/// The line frame drawn around a winning symbol. Nothing is drawn here, so Init keeps nothing.
/// </summary>
public class UIFrameMeshRenderer : MonoBehaviour
{
	public void Init(Vector2 size, Sprite lineSprite, int width)
	{
	}
}
