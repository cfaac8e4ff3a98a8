// Stand-in for NGUI's UIScrollView: only switched on and off by the callers (no scrolling without a renderer).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
