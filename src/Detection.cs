/*
 * Adapter sets a GameObject's local x to a hard-coded value chosen by DeviceType and keeps its
 * local y and z.
 */
using UnityEngine;
using UnityEngine.UI;

public class Detection : MonoBehaviour
{
    /// <summary>
    /// None, the enum's default value, falls through to the default case in Adapter, so the object
    /// is left where it is.
    /// </summary>
    public enum DeviceType
    {
        None,
        Home,
        Ad,
        AdClose,
        Rate,
    }

    DeviceType m_DeviceType;

    public static void DetectionDeviceModel(GameObject go, DeviceType type)
    {
        
    }

    /// <summary>
    /// go must not be null.
    /// </summary>
    public static void Adapter(GameObject go, DeviceType type)
    {
        switch (type)
        {
            case DeviceType.Ad:
                // These are local coordinates, so the final position also depends on the parent's
                // transform.
                go.transform.localPosition = new Vector3(-170, go.transform.localPosition.y, go.transform.localPosition.z);
                break;
            case DeviceType.AdClose:
                go.transform.localPosition = new Vector3(-432.3f, go.transform.localPosition.y, go.transform.localPosition.z);
                break;
            case DeviceType.Home:
                go.transform.localPosition = new Vector3(50, go.transform.localPosition.y, go.transform.localPosition.z);
                break;
            case DeviceType.Rate:
                go.transform.localPosition = new Vector3(-3.5f, go.transform.localPosition.y, go.transform.localPosition.z);
                break;
            default:
                break;
        }
    }    

    public static void DetectionDeviceModel(GameObject go, System.Action action, bool iphonex = true)
    {
        if (action != null)
        {
            if (iphonex)
            {
            }
        }
    }
}
