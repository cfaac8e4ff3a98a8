/*
 * Each frame, after updates, places this object at the target's position plus a fixed offset.
 */
using UnityEngine;
//CameraMove.cs
public class CameraMove : MonoBehaviour
{
    public Transform target;
    public Vector3 offSet;
    void Start()
    {
    }
    void LateUpdate()
    {
        transform.position = target.position + offSet;
    }
}
