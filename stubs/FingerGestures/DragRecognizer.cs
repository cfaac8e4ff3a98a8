// Stand-in for FingerGestures' DragRecognizer: Started once the finger moves 1% of the screen height, Updated on each move, Ended on release.
using System;
using UnityEngine;

public class DragRecognizer : FGComponent
{
    public event Action<DragGesture> OnGesture;

    DragGesture current;
    Vector2 last;

    public DragRecognizer()
    {
        EventMessageName = "OnDrag";
    }

    internal override void Process(FingerGestures.Finger finger)
    {
        if (current == null)
        {
            if (!finger.IsDown || (finger.Position - finger.StartPosition).magnitude < 0.01f * Screen.height)
                return;
            current = new DragGesture { Phase = ContinuousGesturePhase.Started };
            Fill(current, finger, finger.StartPosition);
        }
        else if (!finger.IsDown)
            current.Phase = ContinuousGesturePhase.Ended;
        else if (finger.Position != last)
            current.Phase = ContinuousGesturePhase.Updated;
        else
            return;
        last = finger.Position;
        current.Position = finger.Position;
        DragGesture g = current;
        if (g.Phase == ContinuousGesturePhase.Ended)
            current = null;
        if (OnGesture != null)
            OnGesture(g);
        Send(gameObject, g);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        current = null;
    }
}
