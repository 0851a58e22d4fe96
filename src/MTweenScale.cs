using UnityEngine;

/// <summary>
/// The project's scale tween for dialogs: tweens transform.localScale like TweenScale, as a separate
/// component so it never shares state with a TweenScale on the same object.
/// </summary>
public class MTweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static MTweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        MTweenScale comp = Begin<MTweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        if (duration <= 0f) comp.Sample(1f, true);
        return comp;
    }
}
