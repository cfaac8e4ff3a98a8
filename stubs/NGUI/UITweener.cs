// Stand-in for NGUI's UITweener: a factor from 0 to 1 over the duration, eased and applied each frame while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut,
    }

    public Method method = Method.Linear;
    public float duration = 1f;

    float mFactor;
    bool mForward = true;

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        // This always runs on unscaled time and plays once. NGUI's UITweener also offers
        // ignoreTimeScale, a start delay, Loop and PingPong styles, and onFinished callbacks.
        mFactor += (duration > 0f ? 1f / duration : 1000f) * (mForward ? 1f : -1f) * Time.unscaledDeltaTime;
        bool done = duration == 0f || mFactor > 1f || mFactor < 0f;
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor);
        if (done)
            enabled = false;
    }

    void Sample(float factor)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseInOut)
            val -= Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        OnUpdate(val);
    }

    public void PlayForward()
    {
        mForward = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor);
    }

    internal static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.enabled = true;
        return comp;
    }
}
