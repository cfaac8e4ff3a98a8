// Stand-in for NGUI's UIScrollView: vertical only; while enabled, each drag that UIDragScrollView hands it moves the content up or
// down, keeping the clip region of its UIPanel within the content's widgets (no momentum or spring, no drawing).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    float mScroll;  // how far the content has moved up, in the panel's units

    public void Drag(Vector2 delta)
    {
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        Camera cam = UICamera.currentCamera;
        Vector3 pos = UICamera.currentTouch.pos;
        Vector3 move = cam.ScreenToWorldPoint(pos) - cam.ScreenToWorldPoint(pos - (Vector3)delta);
        float top = float.MinValue, bottom = float.MaxValue;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            float y = transform.InverseTransformPoint(w.transform.position).y;
            top = Mathf.Max(top, y + w.height * 0.5f);
            bottom = Mathf.Min(bottom, y - w.height * 0.5f);
        }
        Vector4 clip = GetComponent<UIPanel>().baseClipRegion;
        float scroll = Mathf.Clamp(mScroll + transform.parent.InverseTransformDirection(move).y, clip.y + clip.w * 0.5f - top, clip.y - clip.w * 0.5f - bottom);
        transform.localPosition += new Vector3(0f, scroll - mScroll, 0f);
        mScroll = scroll;
    }
}
