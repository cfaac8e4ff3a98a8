// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's widget, else its SpriteRenderer, else its renderer's material.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float alpha
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Renderer r = GetComponent<Renderer>();
            return w != null ? w.alpha : sr != null ? sr.color.a : r != null ? r.material.GetColor("_Color").a : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Renderer r = GetComponent<Renderer>();
            if (w != null)
                w.alpha = value;
            else if (sr != null)
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, value);
            else if (r != null)
            {
                Color c = r.material.GetColor("_Color");
                c.a = value;
                r.material.SetColor("_Color", c);
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        // NGUI's TweenAlpha clamps this lerp; here a factor outside 0..1 sets alpha beyond from or
        // to.
        alpha = Mathf.LerpUnclamped(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        return comp;
    }
}
