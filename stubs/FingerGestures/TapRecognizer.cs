// Stand-in for FingerGestures' TapRecognizer: a press released within 1 s and 5% of the screen height of where it began.
using System;
using UnityEngine;

public class TapRecognizer : FGComponent
{
    public event Action<TapGesture> OnGesture;

    bool tracking;

    public TapRecognizer()
    {
        EventMessageName = "OnTap";
    }

    internal override void Process(FingerGestures.Finger finger)
    {
        if (finger.IsDown && !finger.WasDown)
            tracking = true;
        if (Time.time - finger.StartTime > 1f || (finger.Position - finger.StartPosition).magnitude > 0.05f * Screen.height)
            tracking = false;
        if (finger.IsDown || !finger.WasDown || !tracking)
            return;
        tracking = false;
        TapGesture g = new TapGesture();
        Fill(g, finger, finger.Position);
        if (OnGesture != null)
            OnGesture(g);
        Send(gameObject, g);
    }
}
