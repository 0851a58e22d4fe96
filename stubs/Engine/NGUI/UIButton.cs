// Stand-in for NGUI's UIButton (NGUI is not available here): isEnabled switches the button's collider
// (or the component itself when it has none), so a disabled button takes no touches.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			Collider2D c2 = GetComponent<Collider2D>();
			return c2 == null || c2.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			Collider2D c2 = GetComponent<Collider2D>();
			if (c != null) c.enabled = value;
			if (c2 != null) c2.enabled = value;
			if (c == null && c2 == null) enabled = value;
		}
	}
}
