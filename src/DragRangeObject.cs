/*
 * Extends the drag so the object stays inside a range. OnEnable works out the main camera's
 * visible world size and, for each axis, allows movement only as far as _MoveRange exceeds the
 * view: center ± (range - view)/2. On an axis where the range is smaller than the view, both
 * limits equal the center and that axis is pinned. Side shifts the starting x once, and RePos
 * later restores the local position recorded after that shift.
 */
using UnityEngine;

/// <summary>
/// 固定拖动范围2D物体
/// 线框为拖动物体可移动的范围，蓝点为移动范围的中心点
/// </summary>
[AddComponentMenu("Norvalia/DragRangeObject")]
[RequireComponent(typeof(BoxCollider2D))]
public class DragRangeObject : DragObject
{
    /// <summary>
    /// Left adds revise to the starting x and Right subtracts it; Center leaves the object where it
    /// is.
    /// </summary>
    public enum Side
    {
        Center,
        Left,
        Right,
    }

    /// <summary>
    /// 拖动的起始偏移方向
    /// </summary>
    public Side _Side = Side.Center;

    /// <summary>
    /// 拖拽范围
    /// </summary>
    public Vector2 _MoveRange;
    /// <summary>
    /// 相对当前物体位置的关于屏幕坐标系的中心点位置
    /// </summary>
    public Vector2 _FixCenter;
    /// <summary>
    /// 物体移动范围的中心点坐标
    /// </summary>
    [HideInInspector]
    public Vector3 _CenterPos;
    
    //物体X轴移动的范围
    Vector2 m_XMoveRange;
    /// <summary>
    /// For both range fields, x holds the minimum and y the maximum allowed world position.
    /// </summary>
    Vector2 m_YMoveRange;

    Vector3 m_Pos;
    /// <summary>
    /// Local position after any Side shift in Init; RePos returns the object here.
    /// </summary>
    Vector3 m_RePos;
    protected override void OnEnable()
    {
        // Must run first: it sets m_Transform, which Init reads.
        base.OnEnable();

        Init();
    }

    //拖动物体布局初始化
    void Init()
    {
        // The sizes below use orthographicSize; with a perspective camera this only logs a warning
        // and carries on.
        if(!Camera.main.orthographic)
        {
            Debug.LogWarning("Main camera is not orthographic camera!");
        }

        // Visible world height is twice the orthographic size and width is aspect times that: size
        // 5 and aspect 1.6 give 10 by 16.
        float screenHeight = Camera.main.orthographicSize * 2;
        float screenWidth = Camera.main.aspect * Camera.main.orthographicSize * 2;
        // The center is taken before the Side shift, so the range stays centered on where the
        // object was placed.
        _CenterPos = new Vector3(m_Transform.position.x + _FixCenter.x, m_Transform.position.y + _FixCenter.y);

        //方向为左偏移
        float revise = (_MoveRange.x - screenWidth) * 0.5f;
        // The range fits on screen, so x is pinned to the center; with a non-zero _FixCenter.x the
        // first drag snaps the object onto the center.
        if( _MoveRange.x < screenWidth )
        {
            m_XMoveRange = new Vector2( _CenterPos.x, _CenterPos.x );
        }else
        {
            switch( _Side )
            {
                case Side.Left:
                    m_Transform.position = new Vector2(m_Transform.position.x +revise, m_Transform.position.y);
                    break;
                case Side.Right:
                    m_Transform.position = new Vector2(m_Transform.position.x - revise, m_Transform.position.y);
                    break;
            }
            // Example: _MoveRange.x 30 with screen width 20 allows center ± 5. With Side.Left and
            // _FixCenter.x 0, the object starts at center + 5, the upper limit.
            m_XMoveRange = new Vector2( _CenterPos.x - (_MoveRange.x - screenWidth)*0.5f, _CenterPos.x + (_MoveRange.x - screenWidth)*0.5f );
        }

        if( _MoveRange.y < screenHeight )
        {
            m_YMoveRange = new Vector2( _CenterPos.y,  _CenterPos.y );
        }else
        {
            m_YMoveRange = new Vector2( _CenterPos.y - (_MoveRange.y - screenHeight)*0.5f, _CenterPos.y + (_MoveRange.y - screenHeight)*0.5f );
        }

        m_Pos = m_Transform.position;
        m_RePos = m_Transform.localPosition;
    }
    
    public 	void RePos()
    {
    	m_Transform.localPosition = m_RePos;
    }
    
    protected override void OnDrag(Vector2 delta)
    {
        if (m_Pressed && (m_TouchID == UICamera.currentTouchID) && enabled)
        {
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

            float dist = 0f;
            if (m_Plane.Raycast(ray, out dist))
            {
                Vector3 currentPos = ray.GetPoint(dist);

                Vector3 delts = currentPos - m_LastPos;
                m_LastPos = currentPos;

                if (!m_Started)
                {
                    m_Started = true;
                    delts = Vector3.zero;
                }

                if (delts.x != 0 || delts.y != 0)
                {
                    delts = m_Transform.InverseTransformDirection(delts);
                    delts.Scale(_DragScale);
                    delts = m_Transform.TransformDirection(delts);
                }

                // Adjust the position
                m_Pos = m_Transform.position;
                m_Pos += delts;
                // The current position is read again on each event, so moves made elsewhere are
                // kept, then each axis is clamped into its range.
                m_Pos.x = Mathf.Clamp(m_Pos.x, m_XMoveRange.x, m_XMoveRange.y);
                m_Pos.y = Mathf.Clamp(m_Pos.y, m_YMoveRange.x, m_YMoveRange.y);

                m_Transform.position = m_Pos;
            }
        }
    }

    /// <summary>
    /// 在场景视图中显示拖动范围和中心点
    /// </summary>

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
    
        // Recomputed from the current transform so the gizmo tracks the object in edit mode; the
        // wire box is centered on the object and not on _CenterPos.
        _CenterPos = new Vector3( transform.position.x + _FixCenter.x, transform.position.y + _FixCenter.y);
        //显示拖动范围
        Gizmos.DrawWireCube( transform.position,new Vector3(_MoveRange.x, _MoveRange.y,0));

        Gizmos.DrawSphere(_CenterPos, 0.2f);
    }
}
