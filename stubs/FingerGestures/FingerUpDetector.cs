// Stand-in for FingerGestures' FingerUpDetector: raises OnFingerUp when the finger lifts.
using System;

public class FingerUpDetector : FGComponent
{
    public event Action<FingerUpEvent> OnFingerUp;

    public FingerUpDetector()
    {
        EventMessageName = "OnFingerUp";
    }

    internal override void Process(FingerGestures.Finger finger)
    {
        if (finger.IsDown || !finger.WasDown)
            return;
        FingerUpEvent e = new FingerUpEvent { Position = finger.Position };
        if (OnFingerUp != null)
            OnFingerUp(e);
        Send(gameObject, e);
    }
}
