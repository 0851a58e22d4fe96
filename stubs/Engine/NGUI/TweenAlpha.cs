// Stand-in for NGUI's TweenAlpha (NGUI is not available here): tweens the alpha of the object's widget or
// panel, else of its SpriteRenderer, else of the first widget or panel below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect r = GetComponent<UIRect>();
			if (r != null) return r.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) return sr.color.a;
			r = GetComponentInChildren<UIRect>();
			return r != null ? r.alpha : 1f;
		}
		set
		{
			UIRect r = GetComponent<UIRect>();
			SpriteRenderer sr = r == null ? GetComponent<SpriteRenderer>() : null;
			if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; return; }
			if (r == null) r = GetComponentInChildren<UIRect>();
			if (r != null) r.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}
