// Stand-in for FingerGestures' FingerDownDetector: raises OnFingerDown when the finger touches down.
using System;

public class FingerDownDetector : FGComponent
{
    public event Action<FingerDownEvent> OnFingerDown;

    public FingerDownDetector()
    {
        EventMessageName = "OnFingerDown";
    }

    internal override void Process(FingerGestures.Finger finger)
    {
        if (!finger.IsDown || finger.WasDown)
            return;
        FingerDownEvent e = new FingerDownEvent { Position = finger.Position };
        if (OnFingerDown != null)
            OnFingerDown(e);
        Send(gameObject, e);
    }
}
