using UnityEngine;

/// <summary>
/// The background under a winning symbol's frame.
/// </summary>
public class UIFrameBackground : MonoBehaviour
{
	public void Init(Vector2 size, Sprite sprite)
	{
	}
}
