// Stand-in for NGUI's UIPanel: holds the clip region that SetRect sets (no drawing).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion;

    public void SetRect(float x, float y, float width, float height)
    {
        int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
        int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
        baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
    }
}
