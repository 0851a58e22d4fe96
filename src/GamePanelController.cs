using UnityEngine;

/// <summary>
/// The slot screen's top panel.
/// </summary>
public class GamePanelController : MonoBehaviour
{
	public static GamePanelController current;

	void Awake()
	{
		current = this;
	}

	public void UpdateCounter()
	{
	}
}
