using UnityEngine;

// Stand-in for NGUI's UIScrollView (NGUI is not available here): scrolled content lives under its panel.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}
