/*
 * Drags the object with a pointer using UICamera's OnPress and OnDrag events. A press records the
 * touch and builds a plane parallel to the camera's view through the pressed world point. Each
 * drag event casts the touch position onto that plane and moves the object by the change since the
 * last hit, scaled along its local axes. Subclasses override OnDrag to limit the movement.
 */
using UnityEngine;

/// <summary>
/// 拖动脚本
/// 强制使用Collider2D
/// </summary>
[AddComponentMenu("Norvalia/DragObject")]
[RequireComponent(typeof(Collider2D))]
public class DragObject : MonoBehaviour
{
    /// <summary>
    /// 转换拖动进度到本地坐标 
    /// </summary>
    public Vector2 _DragScale = Vector2.one;

    /// <summary>
    /// Latest point where the drag ray hit the plane, in world space.
    /// </summary>
    [HideInInspector]
    public Vector3 _CurrentPos = Vector3.zero;

    protected Transform m_Transform;
    //拖动物体所在的平面
    protected Plane m_Plane;

    /// <summary>
    /// Stays false until the first drag event after a press, so that event's delta, measured from a
    /// stale m_LastPos, is discarded.
    /// </summary>
    protected bool m_Started = false;
    //是否被按下
    protected bool m_Pressed = false;

    //移动的参考点
    protected Vector3 m_LastPos;

    /// <summary>
    /// Only the touch that started the press can drag the object or release it, so a second finger
    /// cannot take over.
    /// </summary>
    protected int m_TouchID;

    protected virtual void OnEnable()
    {
        m_Transform = transform;
    }

    protected virtual void OnDisable()
    {
        // Without this reset, a drag after re-enabling would jump by the distance from the old
        // m_LastPos.
        m_Started = false;
    }

    protected virtual void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (!m_Pressed)
            {
                m_TouchID = UICamera.currentTouchID;
                m_Pressed = true;
                m_Started = false;

                Transform trans = UICamera.currentCamera.transform;
                // The normal is the camera's backward direction, so dragging stays at the depth of
                // the point that was pressed.
                m_Plane = new Plane(trans.rotation * Vector3.back,UICamera.lastWorldPosition);
            }
        }
        else if (m_Pressed && m_TouchID == UICamera.currentTouchID)
        {
            m_Pressed = false;
        }
    }

    // 拖动物体
    protected virtual void OnDrag(Vector2 delta)
    {
        if (m_Pressed && (m_TouchID == UICamera.currentTouchID) && enabled)
        {
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

            Ray ray = UICamera.currentCamera.ScreenPointToRay( UICamera.currentTouch.pos);

            float dist = 0f;
            // If the ray does not hit the plane, this event causes no movement.
            if (m_Plane.Raycast(ray, out dist))
            {
                _CurrentPos = ray.GetPoint(dist);

                Vector3 currentPos = _CurrentPos - m_LastPos;
                m_LastPos = _CurrentPos;

                if (!m_Started)
                {
                    m_Started = true;
                    currentPos = Vector3.zero;
                }

                if (currentPos.x != 0 || currentPos.y != 0)
                {
                    // The delta is expressed in local axes, scaled per axis, then turned back into
                    // world space. For example, _DragScale (1,0) limits movement to the object's
                    // local x. The Vector2-to-Vector3 conversion sets the z factor to 0.
                    currentPos = m_Transform.InverseTransformDirection(currentPos);
                    currentPos.Scale(_DragScale);
                    currentPos = m_Transform.TransformDirection(currentPos);
                }

                // Adjust the position
                m_Transform.position += currentPos;
            }
        }
    }
}
