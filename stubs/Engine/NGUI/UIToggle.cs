// Stand-in for NGUI's UIToggle (NGUI is not available here): an on/off state; toggles sharing a non-zero
// group are exclusive. The state starts from startsActive at Start; a click flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();

	public int group = 0;
	public bool startsActive = false;

	[System.NonSerialized] bool mIsActive;
	[System.NonSerialized] bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (group == 0 || value || !mStarted) Set(value); }
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			mIsActive = state;
			return;
		}
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.mIsActive) t.Set(false);
		mIsActive = state;
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	protected virtual void OnClick() { if (enabled) value = !value; }
}
