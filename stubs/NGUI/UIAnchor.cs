// Stand-in for NGUI's UIAnchor: once, moves its object to a side of the screen as its UI camera sees it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Side side = Side.Center;

    void Update()
    {
        Camera cam = Camera.main;
        foreach (UICamera uc in UICamera.list)
        {
            Camera c = uc.cachedCamera;
            if (c != null && (c.cullingMask & (1 << gameObject.layer)) != 0)
            {
                cam = c;
                break;
            }
        }
        if (cam == null)
            return;
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
            : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? Screen.width : Screen.width * 0.5f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? Screen.height : Screen.height * 0.5f;
        transform.position = cam.ScreenToWorldPoint(new Vector3(x, y, cam.WorldToScreenPoint(transform.position).z));
        enabled = false;
    }
}
