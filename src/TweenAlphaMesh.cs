using UnityEngine;

/// <summary>
/// Tweens the alpha of the material colour of every renderer on the object and below it (a frame
/// drawn as a mesh has no widget alpha to tween).
/// </summary>
public class TweenAlphaMesh : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            Renderer r = GetComponentInChildren<Renderer>();
            return r != null && r.material != null ? r.material.color.a : 1f;
        }
        set
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                Material m = r.material;
                if (m == null) continue;
                Color c = m.color;
                c.a = value;
                m.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlphaMesh Begin(GameObject go, float duration, float alpha)
    {
        TweenAlphaMesh comp = Begin<TweenAlphaMesh>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) comp.Sample(1f, true);
        return comp;
    }
}
