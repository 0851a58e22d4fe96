using UnityEngine;

/// <summary>
/// The animation of the active boost: shows its multiplier while the boost lasts.
/// </summary>
public class BoostAnimControl : MonoBehaviour
{
	public UILabel label;

	void Awake()
	{
		Player.OnBoostChanged += OnBoostChanged;
	}

	void OnDestroy()
	{
		Player.OnBoostChanged -= OnBoostChanged;
	}

	public void AnimateIdleStart(int boost)
	{
		label.text = "BOOST x" + boost;
	}

	void OnBoostChanged(int oldBoost, int newBoost)
	{
		if (newBoost == 0) {
			label.text = string.Empty;
		}
	}
}
