/*
 * Holds 2D buoyancy settings for a floating body, gives its center in world space and draws its
 * box when selected.
 */
using UnityEngine;

//浮体参数
//三次元は使ってないよ

public class FloatingObject : MonoBehaviour {
	[Tooltip("浮体中心")]
	public Vector2 _Center;
	[Tooltip("浮体边框")]
	public Vector2 _Size;
	[Tooltip("浮体密度")]
	public float _Density = 1;
	[Tooltip("下沉深度补偿")]
	public float _SinikDepth;

    [Tooltip("校正旋转")]
    public bool _FixRotation;

    [Tooltip("是否晃动")]
    public bool useSway;

    [HideInInspector]
    public float _SwayRange = 0.1f;
    [HideInInspector]
    public float _SwaySpeed = 0.2f;

    /// <summary>
    /// The center offset is local, so the result follows the object's position, rotation and scale.
    /// </summary>
    public Vector3 m_Pos
    {
        get { return transform.TransformPoint(_Center); }
    }


    private void OnDrawGizmosSelected()
    {
        Vector3 _CenterPos = this.transform.TransformPoint(_Center);
        // _Size becomes a Vector3 with zero z, so the box is flat.
        Gizmos.DrawWireCube(_CenterPos, _Size);
    }
};
