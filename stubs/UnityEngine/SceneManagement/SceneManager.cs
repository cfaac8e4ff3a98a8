// Stand-in for Unity's SceneManager (engine stand-in, no renderer): loads end the frame, keep DontDestroyOnLoad objects and raise sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Scene s_Active;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void Reset()
        {
            s_Active = new Scene("");
            s_Pending.Clear();
            sceneLoaded = null;
        }

        internal static void RunPendingLoads()
        {
            KeyValuePair<string, AsyncOperation>[] loads = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                foreach (GameObject go in GameObject.all.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
                s_Active = new Scene(load.Key);
                load.Value.isDone = true;
                try
                {
                    if (sceneLoaded != null) sceneLoaded(s_Active, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Host.Report(e);
                }
            }
        }
    }
}
