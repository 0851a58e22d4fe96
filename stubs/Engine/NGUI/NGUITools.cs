// Stand-in for NGUI's NGUITools (NGUI is not available here).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Makes a new child object of parent (zero position, unit scale, parent's layer) carrying a T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform);
			t.localPosition = Vector3.zero;
			t.localEulerAngles = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go.AddComponent<T>();
	}
}
