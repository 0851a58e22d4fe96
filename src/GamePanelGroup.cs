using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The side panels of the slot screen that slide in and out.
/// </summary>
public class GamePanelGroup : MonoBehaviour
{
	public List<GameObject> panels = new List<GameObject>();

	public void Show(GameObject panel)
	{
	}

	public void Hide(GameObject panel)
	{
	}
}
