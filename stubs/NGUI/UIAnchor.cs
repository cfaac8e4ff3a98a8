// Stand-in for NGUI's UIAnchor: once, moves its object to the centre of the screen as its UI camera sees it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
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
        transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, cam.WorldToScreenPoint(transform.position).z));
        enabled = false;
    }
}
