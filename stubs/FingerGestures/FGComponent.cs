// Stand-in for FingerGestures' FGComponent: base of its detectors and recognizers (message sending, selection picking).
using UnityEngine;

public abstract class FGComponent : MonoBehaviour
{
    public bool UseSendMessage = true;
    public string EventMessageName;
    ScreenRaycaster raycaster;

    protected virtual void OnEnable()
    {
        FingerGestures.Register(this);
    }

    protected virtual void OnDisable()
    {
        FingerGestures.Unregister(this);
    }

    internal abstract void Process(FingerGestures.Finger finger);

    protected void Fill(Gesture g, FingerGestures.Finger finger, Vector2 pickAt)
    {
        g.Position = finger.Position;
        g.Fingers.Add(finger);
        if (!raycaster)
            raycaster = GetComponent<ScreenRaycaster>();
        if (!raycaster)
            raycaster = FindObjectOfType<ScreenRaycaster>();
        if (raycaster && raycaster.Raycast(pickAt, out g.Raycast))
            g.Selection = g.Raycast.GameObject;
    }

    protected void Send(GameObject target, object eventData)
    {
        if (UseSendMessage && target && !string.IsNullOrEmpty(EventMessageName))
            target.SendMessage(EventMessageName, eventData, SendMessageOptions.DontRequireReceiver);
    }
}
