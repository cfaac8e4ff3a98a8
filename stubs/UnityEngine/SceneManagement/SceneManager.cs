// Stand-in for Unity's SceneManager (engine stand-in, no renderer): loads end the frame, keep DontDestroyOnLoad objects and raise sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<string> s_Pending = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { s_Pending.Add(sceneName); }

        internal static void Reset()
        {
            s_Pending.Clear();
            sceneLoaded = null;
        }

        internal static void RunPendingLoads()
        {
            string[] loads = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (string load in loads)
            {
                // Loads no scene content, only clearing roots and raising sceneLoaded, where Unity
                // builds the named scene's objects.
                foreach (GameObject go in GameObject.all.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
                try
                {
                    if (sceneLoaded != null) sceneLoaded(new Scene(load), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Host.Report(e);
                }
            }
        }
    }
}
