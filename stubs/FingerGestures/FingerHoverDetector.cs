// Stand-in for FingerGestures' FingerHoverDetector: sends OnFingerHover (Enter/Exit) to the object the touching finger enters or leaves.
using UnityEngine;

public class FingerHoverDetector : FGComponent
{
    GameObject hovered;

    public FingerHoverDetector()
    {
        EventMessageName = "OnFingerHover";
    }

    internal override void Process(FingerGestures.Finger finger)
    {
        GameObject now = null;
        if (finger.IsDown)
        {
            Gesture g = new Gesture();
            Fill(g, finger, finger.Position);
            now = g.Selection;
        }
        if (now == hovered)
            return;
        if (hovered)
            Send(hovered, new FingerHoverEvent { Position = finger.Position, Phase = FingerHoverPhase.Exit });
        hovered = now;
        if (now)
            Send(now, new FingerHoverEvent { Position = finger.Position, Phase = FingerHoverPhase.Enter });
    }
}
