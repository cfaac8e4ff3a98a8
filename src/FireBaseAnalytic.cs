/*
 * Forwards an event name, with no parameters, to Firebase Analytics.
 */
using Firebase.Analytics;
using UnityEngine;
public class FireBaseAnalytic : MonoBehaviour {

    public static void LogEvent(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }
}
