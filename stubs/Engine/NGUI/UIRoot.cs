// Stand-in for NGUI's UIRoot (NGUI is not available here): the top of a UI tree; Broadcast reaches every active root.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName);
	}
}
