// Stand-in for NGUI's SpringPanel (NGUI is not available here): while enabled it moves the panel's local
// position toward target a spring step per frame, shifting the clip offset the opposite way, and disables
// itself on arrival.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	protected virtual void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * f;
		Vector3 left = target - after;
		if (left.x * left.x + left.y * left.y + left.z * left.z < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
	}
}
