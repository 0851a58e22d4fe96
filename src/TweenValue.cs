using UnityEngine;

/// <summary>
/// Counts a number from one value to another over time, shown either as a label's text (through a
/// format string) or as a sprite's fill amount.
/// </summary>
public class TweenValue : UITweener
{
    public float from;
    public float to;
    public string format;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float v = from + (to - from) * factor;
        if (format != null)
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = string.Format(format, v);
        }
        else
        {
            UI2DSprite sprite = GetComponent<UI2DSprite>();
            if (sprite != null) sprite.fillAmount = v;
        }
    }

    static TweenValue Begin(GameObject go, float duration, float from, float to, string format)
    {
        TweenValue comp = Begin<TweenValue>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.format = format;
        if (duration <= 0f) comp.Sample(1f, true);
        return comp;
    }

    public static TweenValue BeginLabel(UILabel label, float duration, float from, float to, string format)
    {
        return Begin(label.gameObject, duration, from, to, format);
    }

    public static TweenValue BeginFill(UI2DSprite sprite, float duration, float fromFill, float toFill)
    {
        return Begin(sprite.gameObject, duration, fromFill, toFill, null);
    }
}
