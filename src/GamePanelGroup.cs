using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The side panels of the slot screen that slide in and out: while one is open the others are
/// put away, and they come back when it closes.
/// </summary>
public class GamePanelGroup : MonoBehaviour
{
	public List<GameObject> panels = new List<GameObject>();

	/// <summary>
	/// Takes a panel or the object that holds it.
	/// </summary>
	public void Show(GameObject panel)
	{
		SetOthersActive(panel, false);
	}

	public void Hide(GameObject panel)
	{
		SetOthersActive(panel, true);
	}

	private void SetOthersActive(GameObject panel, bool active)
	{
		foreach (GameObject p in panels) {
			if (p != null && p != panel && p.transform.parent != panel.transform) {
				p.SetActive(active);
			}
		}
	}
}
