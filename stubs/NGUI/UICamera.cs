// Stand-in for NGUI's UICamera: turns the mouse into OnPress/OnClick/OnDrag messages to the collider under it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public ClickNotification clickNotification = ClickNotification.Always;
        internal Vector2 totalDelta;
        internal GameObject pressed;
        internal bool dragStarted;
    }

    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static Camera currentCamera;
    public static Vector3 lastWorldPosition;

    internal static readonly List<UICamera> list = new List<UICamera>();
    static MouseOrTouch mouse = new MouseOrTouch();

    public static bool isOverUI
    {
        get
        {
            GameObject go = Raycast(Input.mousePosition, false);
            return go != null && (go.GetComponentInParent<UIWidget>() != null || go.GetComponentInParent<UIPanel>() != null);
        }
    }

    internal Camera cachedCamera
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            return cam != null ? cam : Camera.main;
        }
    }

    static GameObject Raycast(Vector2 pos, bool record)
    {
        foreach (UICamera uc in list.OrderByDescending(u => u.cachedCamera != null ? u.cachedCamera.depth : 0f))
        {
            Camera cam = uc.cachedCamera;
            ScreenRaycastData hit;
            if (cam == null || !ScreenRaycaster.Pick(cam, pos, cam.cullingMask, out hit))
                continue;
            if (record)
            {
                currentCamera = cam;
                lastWorldPosition = hit.point;
            }
            return hit.GameObject;
        }
        return null;
    }

    static void Notify(GameObject go, string method, object arg)
    {
        if (go != null)
            go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
        if (list.Count > 0)
            return;
        mouse = new MouseOrTouch();
        currentTouch = null;
        currentTouchID = -100;
        currentCamera = null;
        lastWorldPosition = Vector3.zero;
    }

    void Update()
    {
        if (list[0] != this)
            return;
        MouseOrTouch t = mouse;
        Vector2 pos = Input.mousePosition;
        Vector2 delta = pos - t.pos;
        t.pos = pos;
        currentTouch = t;
        currentTouchID = -1;
        // Only the left mouse button is read, and only OnPress, OnDrag and OnClick are sent.
        // NGUI's UICamera also handles touches and the right and middle buttons, and sends
        // messages such as OnHover, OnSelect, OnDragStart and OnDragEnd.
        if (Input.GetMouseButtonDown(0))
        {
            t.pressed = Raycast(pos, true);
            t.totalDelta = Vector2.zero;
            t.dragStarted = false;
            t.clickNotification = ClickNotification.Always;
            Notify(t.pressed, "OnPress", true);
        }
        else if (Input.GetMouseButton(0) && t.pressed != null)
        {
            t.totalDelta += delta;
            t.dragStarted |= t.totalDelta.magnitude > 4f;
            if (t.dragStarted && delta != Vector2.zero)
            {
                Notify(t.pressed, "OnDrag", delta);
                if (t.clickNotification == ClickNotification.BasedOnDelta && t.totalDelta.magnitude > 10f)
                    t.clickNotification = ClickNotification.None;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            GameObject pressed = t.pressed;
            t.pressed = null;
            Notify(pressed, "OnPress", false);
            if (pressed != null && t.clickNotification != ClickNotification.None && Raycast(pos, true) == pressed)
                Notify(pressed, "OnClick", null);
        }
        currentTouch = null;
        currentTouchID = -100;
    }
}
