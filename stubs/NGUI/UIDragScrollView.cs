// Stand-in for NGUI's UIDragScrollView: hands the drags on its object to the enabled UIScrollView above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        if (scrollView != null && scrollView.enabled)
            scrollView.Drag(delta);
    }
}
