// Stand-in for Firebase Analytics (a service: plain stand-in that records each logged event instead of sending it).
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            LoggedEvents.Add(name);
        }
    }
}
