using UnityEngine;

/// <summary>
/// The spin button of the slot screen.
/// </summary>
public class UISpinButton : MonoBehaviour
{
	public static UISpinButton current;

	public bool IsAutoMode { get; private set; }
	public bool locked { get; private set; }

	void Awake()
	{
		current = this;
	}

	public void OnButtonClick()
	{
	}
}
