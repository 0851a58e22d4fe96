using System;
using UnityEngine;

/// <summary>
/// The project's position tween: tweens transform.localPosition like TweenPosition and takes its
/// finish action in Begin.
/// </summary>
public class MTweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static MTweenPosition Begin(GameObject go, float duration, Vector3 pos, Action onFinish)
    {
        MTweenPosition comp = Begin<MTweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.onFinishAction = onFinish;
        if (duration <= 0f) comp.Sample(1f, true);
        return comp;
    }
}
