using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reel of the slot machine with the symbols on it.
/// </summary>
public class UIReel : MonoBehaviour
{
	public enum EReelMode
	{
		Stoped
	}

	public int id;
	public EReelMode reelMode;
	public List<UISymbol> symbols_on_reel = new List<UISymbol>();

	public ReelStopScenario stopScenario { get; set; }

	public void MLateUpdate(float dt)
	{
	}

	public void AnimateSymbolWhileReelIsLocked(int index)
	{
	}
}
