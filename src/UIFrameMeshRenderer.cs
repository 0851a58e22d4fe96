using UnityEngine;

/// <summary>
/// The line frame drawn around a winning symbol.
/// </summary>
public class UIFrameMeshRenderer : MonoBehaviour
{
	public void Init(Vector2 size, Sprite lineSprite, int width)
	{
	}
}
