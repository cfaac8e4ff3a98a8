/*
 * Gives static access to the game's manager components. Get makes one "App" object on first use,
 * keeps it across scene loads and adds each requested component to it once, so every manager but
 * MgrScene lives there. MgrScene is instead found in the scene, or created on its own object.
 */
using UnityEngine;

public class App : MonoBehaviour
{
    private static App m_Instance;
    private static MgrScene m_Scene;

    public static MgrAudio MgrAudio { get { return Get<MgrAudio>(); } }
    public static MgrTool MgrTool { get { return Get<MgrTool>(); } }
    public static MgrLevel MgrLevel { get { return Get<MgrLevel>(); } }
    public static MgrConfig MgrConfig { get { return Get<MgrConfig>(); } }
    public static MgrPrefab MgrPrefab { get { return Get<MgrPrefab>(); } }
    public static MgrUnlock MgrUnlock { get { return Get<MgrUnlock>(); } }

    public static MgrScene MgrScene
    {
        get
        {
            // A MgrScene destroyed along with its scene compares equal to null here, so the next
            // read finds or creates another one.
            if (m_Scene == null)
            {
                m_Scene = FindObjectOfType<MgrScene>();
            }
            if (m_Scene == null)
            {
                m_Scene = new GameObject("MgrScene").AddComponent<MgrScene>();
            }
            return m_Scene;
        }
        set { m_Scene = value; }
    }

    /// <summary>
    /// GetComponent runs before AddComponent, so each manager type exists at most once on the App
    /// object.
    /// </summary>
    internal static T Get<T>() where T : Component
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("App");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<App>();
        }
        T t = m_Instance.GetComponent<T>();
        return t != null ? t : m_Instance.gameObject.AddComponent<T>();
    }
}
