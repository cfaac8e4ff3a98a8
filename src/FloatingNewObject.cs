/*
 * Holds a box size and draws it as a wire cube while selected.
 */
using UnityEngine;

public class FloatingNewObject : MonoBehaviour
{
    public Vector3 floatingArea;

    void OnDrawGizmosSelected()
    {
        //绘制一个检测盒子
        Gizmos.DrawWireCube(transform.position, floatingArea);
    }

}
