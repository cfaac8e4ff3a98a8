// Stand-in for Unity's Application (engine stand-in, no renderer): settings the Host sets; OpenURL and Quit recorded on Host.
namespace UnityEngine
{
    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { set { } }

        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }

        public static void Quit() { Host.QuitCalled = true; }

        internal static void Reset()
        {
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
