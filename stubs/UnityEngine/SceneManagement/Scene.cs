// Stand-in for Unity's Scene and LoadSceneMode (engine stand-in, no renderer): a scene is its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name; } }
    }

    public enum LoadSceneMode
    {
        Single
    }
}
