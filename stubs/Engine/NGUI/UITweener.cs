// Stand-in for NGUI's UITweener (NGUI is not available here), with this project's onFinishAction. While
// enabled, Update advances the tween by Time.deltaTime after the delay; a Once tween samples its end value,
// disables itself and then calls onFinishAction (which Begin keeps; callers set or clear it).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public System.Action onFinishAction;

	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] float mStartTime;
	[System.NonSerialized] float mFactor;
	[System.NonSerialized] float mDirection = 1f;

	public float tweenFactor { get { return mFactor; } }

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
			delta = 0f;
		}
		if (Time.time < mStartTime) return;

		mFactor += duration > 0f ? mDirection * delta / duration : 1f;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)System.Math.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinishAction != null) onFinishAction();
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * PI * (1f - f)); break;
			case Method.EaseOut: f = Mathf.Sin(0.5f * PI * f); break;
			case Method.EaseInOut: f = f - Mathf.Sin(2f * PI * f) / (2f * PI); break;
			case Method.BounceIn: f = Bounce(f); break;
			case Method.BounceOut: f = 1f - Bounce(1f - f); break;
		}
		OnUpdate(f, isFinished);
	}

	/// <summary>Rises to 1 with three shrinking bounces on the way.</summary>
	const float PI = (float)System.Math.PI;

	static float Bounce(float x)
	{
		const float k = 7.5625f, d = 2.75f;
		if (x < 1f / d) return k * x * x;
		if (x < 2f / d) { x -= 1.5f / d; return k * x * x + 0.75f; }
		if (x < 2.5f / d) { x -= 2.25f / d; return k * x * x + 0.9375f; }
		x -= 2.625f / d;
		return k * x * x + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Gets (or adds) the go's tween of type T and restarts it from the beginning with the given
	/// duration, no delay and style Once. A duration of 0 or less finishes on the next frame.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
