// Stand-in for NGUI's UIScrollView (NGUI is not available here): scrolled content lives under its panel.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}
