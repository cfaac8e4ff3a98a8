// Stand-in for FingerGestures' ScreenRaycaster: the object under a screen point, by a ray from the main camera (3D colliders, then 2D).
using UnityEngine;

public struct ScreenRaycastData
{
    public RaycastHit Hit3D;
    public GameObject GameObject;
    internal Vector3 point;
}

public class ScreenRaycaster : MonoBehaviour
{
    public bool Raycast(Vector2 screenPos, out ScreenRaycastData hit)
    {
        hit = default(ScreenRaycastData);
        // FingerGestures tries each camera in its Cameras list, skipping IgnoreLayerMask; here
        // only Camera.main, always skipping layer 2, Ignore Raycast.
        Camera cam = Camera.main;
        return cam != null && Pick(cam, screenPos, ~(1 << 2), out hit);
    }

    internal static bool Pick(Camera cam, Vector2 screenPos, int mask, out ScreenRaycastData hit)
    {
        hit = default(ScreenRaycastData);
        Ray ray = cam.ScreenPointToRay(screenPos);
        RaycastHit h;
        if (Physics.Raycast(ray, out h, float.PositiveInfinity, mask))
        {
            hit.Hit3D = h;
            hit.GameObject = h.collider.gameObject;
            hit.point = h.point;
            return true;
        }
        float d = Mathf.Abs(ray.direction.z) > 1e-6f ? -ray.origin.z / ray.direction.z : 0f;
        Vector3 p = ray.GetPoint(Mathf.Max(d, 0f));
        RaycastHit2D h2 = Physics2D.Raycast(p, Vector2.right, 0f, mask);
        if (!h2)
            return false;
        hit.GameObject = h2.collider.gameObject;
        hit.point = p;
        return true;
    }
}
