// Stand-in for NGUI's UILocalize (NGUI is not available here): shows Localization.Get(key) in the label on
// the same object; with no key, the label's own text is the key.
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILocalize : MonoBehaviour
{
	public string key;

	public void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}

	protected virtual void OnEnable() { Refresh(); }

	protected virtual void OnLocalize() { Refresh(); }
}
